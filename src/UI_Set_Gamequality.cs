using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 图像质量调整
	/// 挂在图像质量开关上
	/// blne模式打开
	/// </summary>
	public class UI_Set_Gamequality : UI_Set {
		/// <summary>
		/// 挂在开关的根目录上用于开启关闭更改图像质量的脚本
		/// </summary>
		public Image blendModeEffect;
		protected override void onTrigger(bool isTrigger)
		{
			// The blend effect is enabled only while the toggle is on.
			blendModeEffect.GetComponent<BlendModes.BlendModeEffect>().enabled=!isTrigger;
	
		}
	}
}
