/*
 * Sets the Text once at Start from the uilanguage entry for field. When isEscape is set, each
 * literal backslash-n in the entry becomes a real line break.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 文字多语言设置
	/// 1.将服务器配合好的多语言文字对应到UI上
	/// 2.使用lastName字段对应多语言及UI
	/// </summary>
	public class UIlanguage : MonoBehaviour {
		public string field;
		public bool isEscape=false;
		void Start () {
			if (isEscape) {

					GetComponent<Text> ().text = Service.instance.uilanguage [field].ToString ().Replace ("\\n", "\n");
			} else {
				GetComponent<Text> ().text = Service.instance.uilanguage [field].ToString ();
			}


		}

	}
}
