/*
 * A hit effect that removes its own object when onDestory is called.
 */
using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// Prop_snakeArrowEffect.cs
	/// 击中效果
	/// </summary>
	public class Prop_snakeArrowEffect : MonoBehaviour
	{
		public void onDestory(){
			Destroy(this.gameObject);
		}
	}
}
