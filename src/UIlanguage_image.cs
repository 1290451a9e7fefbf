/*
 * Looks up field in uilanguage, loads the Sprite at that Resources path and sets it as the Image's
 * overrideSprite once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVARIO
{
	/// <summary>
	/// 图片多语言设置
	/// 1.将服务器配合好的多语言文字对应到UI上
	/// 2.使用lastName字段对应多语言及UI
	/// </summary>
	public class UIlanguage_image : MonoBehaviour {
		public string field;
		void Start () {
			GetComponent<Image>().overrideSprite= Resources.Load<Sprite>(Service.instance.uilanguage[field].ToString());
		}
		
	}
}
