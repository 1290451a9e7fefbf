/*
 * Share panel. After init subscribes to Everyplay.RecordingStopped, a stopped recording sets a
 * flag that enables the Everyplay button the next time the panel becomes active. onReset_Everyplay
 * clears the flag, and closing broadcasts Pop_share_Close.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 管理分享面板
	/// </summary>
	public class Pop_share : Pop_base {
		/// <summary>
		/// everyplay按钮
		/// </summary>
		public Button button_everyplay;
		/// <summary>
		/// 判断是否显示了everyplay分享页面
		/// </summary>
		private bool isVieweveryplay;
		//初始化
		public void init()
		{

			Everyplay.RecordingStopped += RecordingStopped;
		}
		/// <summary>
		/// 游戏重置时使用重置pop_share
		/// </summary>
		public void onReset_Everyplay()
		{
			isVieweveryplay=false;
		}
		private void RecordingStopped()
		{
			isVieweveryplay = true;
		}
		/// <summary>
		/// 显示pop_share时每次都改变everyplay按钮状态
		/// </summary>
		void OnEnable()
		{
			// The flag is read only on activation, so a recording that stops while the panel is
			// open takes effect at the next showing.
			button_everyplay.interactable=isVieweveryplay;
		}

	    protected override void onPlay ()
	    {
			base.onPlay ();
	    }

	    protected override void onPlay_backwards()
	    {
			base.onPlay_backwards ();
			Animator_UI.Play("pop_share",0,1.0f);
	    }
	    protected override void onComplete_backwards ()
	    {
			base.onComplete_backwards ();
			EventManager.TriggerEvent(LevelEvent.Pop_share_Close);
	    }
	}
}
