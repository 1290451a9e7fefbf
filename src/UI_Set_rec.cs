using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 使用everplay 分享游戏
	/// </summary>
	public class UI_Set_rec : UI_Set {
		
	}
}
