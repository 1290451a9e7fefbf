using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// 管理重试面板内容
	/// </summary>
	public class Pop_relife_content : MonoBehaviour
	{
		public Pop_relife pop_relife;
		/// <summary>
		/// 动画事件
		/// 面板弹出动画执行完毕
		/// </summary>
		public void Animator_Complete_play()
		{
			// Relays the open animation's end event to the panel.
			pop_relife.onPop_relife_playComplete();
		}
		/// <summary>
		/// 动画事件
		/// 面板消失动画执行完毕
		/// </summary>
		public void Animator_Complete_backwards()
		{
			// Relays the hide animation's end event to the panel.
			pop_relife.Animator_Complete_backwards();
		}
	}
}
