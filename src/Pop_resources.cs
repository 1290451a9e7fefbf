/*
 * Coin resources panel. The caller sets isShowBeginAnimator and isGoback before opening, as
 * Pop_shop.onShow_Pop_resources does, and these choose whether the entry animation is skipped and
 * whether the back arrow shows. When the panel finishes closing, it broadcasts
 * Pop_resources_Close.
 */
using UnityEngine;
namespace TORVARIO
{
	/// <summary>
	/// 资源面板
	/// </summary>
	public class Pop_resources : Pop_base {

		public Transform Button_goback;

		public GameObject back_line;

		public bool isShowBeginAnimator;
		public bool isGoback=true;
        protected override void onPlay()
        {
			base.onPlay();
			if(!isShowBeginAnimator)
				onPlayPos (1.0f);
			//回退箭头显示/隐藏
			if(isGoback){
				Button_goback.gameObject.SetActive(true);
			}else{
				Button_goback.gameObject.SetActive(false);
			}
        }
        protected override void onPlay_backwards()
        {
	    	base.onPlay_backwards ();
			Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash,0,1);
			// Cleared on close, so the next opening skips to the end of the entry animation unless
			// the caller sets the flag again.
			isShowBeginAnimator=false;
        }
		protected override void onComplete_backwards ()
		{
			base.onComplete_backwards ();
			EventManager.TriggerEvent(LevelEvent.Pop_resources_Close);
		}
	}
}
