/*
 * Runs the continue popup shown when the player dies: it lets the player spend coins or watch an
 * ad to continue, start over, or go home. It passes the chosen outcome, stored in clicktype, to
 * GameCtl. _sublifenum counts the continues left, and onPlay reads it to price the next continue
 * and to pick the layout. Taking a continue lowers the count and sets clicktype to relife. After
 * the closing animation ends, onComplete_backwards hands clicktype to GameCtl and releases the
 * isClick guard. When the "201" toggle is on, the first continue is granted without showing the
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
namespace TORVARIO
{
	/// <summary>
	/// 管理继续面板UI
	/// </summary>
	public class Pop_relife : Pop_base
	{
		/// <summary>
		/// 游戏状态
		/// </summary>
		private Clicktype_gameState clicktype;
		/// <summary>
		/// 一个故事只能点击一次
		/// </summary>
		private bool isClick;
		/// <summary>
		/// 管理ui一些功能
		/// </summary>
		public UICtl uiCtl;
		/// <summary>
		/// Continues left: it starts at Options.lifenum_max, drops by one in onRelife, is forced to
		/// 0 when a retried purchase fails, and on replay is taken from getRelifeCount.
		/// </summary>
		private int _sublifenum=Options.lifenum_max;

		public int sublifenum{ get{ return  _sublifenum;}}
		/// <summary>
		/// 重置
		/// </summary>
		public void reset()
		{
			// Restores the full count, so the next onPlay again uses the first-death layout with
			// the ad button and adds one to the ad counter.
			_sublifenum=Options.lifenum_max;
		}
		public Text text_relife_value;
		public Animator image_player;
		public Button button_ads;
		public AudioSource ui_pop_relife_ok;
		public AudioSource ui_pop_relife_cancle;
		public Text text_lifenum;

		private bool isbuyRemoveAds;
		protected override void onPlay()
		{
			EveryplayCtl.instance.PauseRecording();
			isbuyRemoveAds = ItemDataCtl.instance.getIsToggle("201");
			// The price depends on the continues left and is cached here, so the label and any
			// later purchase in onbuyRelife both use the value from this opening.
			currentRelifeCoin = GameCtl.instance.dataCtl.getRelifeValue(_sublifenum);
			// The panel is skipped only when the toggle is on and no continue has been used yet.
			// For example, with a maximum of 3 the first death continues at once and leaves 2, and
			// a later death shows the panel.
			if(!isbuyRemoveAds||(isbuyRemoveAds && _sublifenum<Options.lifenum_max))
			{
				base.onPlay();
				if(_sublifenum==0)
				{
					image_player.Play("player_gameover",0,0);
				}
				else
				{
					image_player.Play("player_rest",0,0);
				}
				// Only the first-death layout offers an ad. The button's state is set once, from
				// Ads.isReady at opening, and each opening of this layout adds one to the ad
				// counter.
				if(_sublifenum==Options.lifenum_max)
				{
					if(Ads.isReady()){
						button_ads.interactable=true;
					}else{
						button_ads.interactable=false;
					}
					Animator_UI.Play("uibegin_withAd",0,0);
					GameCtl.instance.dataCtl.onItemAdd_ads(1);
				}
				else if(_sublifenum==0)
				{
					// With no continues left, the game-over layout plays, and
					// onPop_relife_playComplete then sends the player home on its own.
					Animator_UI.Play("uigameover",0,0);
				}
				else
				{
					Animator_UI.Play("uibegin_noAd",0,0);
				}		
				text_relife_value.text=currentRelifeCoin.ToString();
				text_lifenum.text=_sublifenum.ToString();

				GameCtl.instance.dataCtl.UpdateMessageNew_number();
			}else{
				// Grants a continue without any panel or animation.
				onRelife_RemoveAds();
			}

		}
		/// <summary>
		/// 自动复活 消除广告状态下
		/// </summary>
		private void onRelife_RemoveAds()
		{
			// onRelife must run first, because onRelifeComplete sends the clicktype that onRelife
			// sets.
			onRelife();
			onRelifeComplete();
		}
		/// <summary>
		/// 资源界面关闭，弹出余额不足，判断是要跳到继续还是结束游戏
		/// </summary>
		private void onPop_resources_Close_RemoveAds() {
			// Unsubscribes before doing anything, so one subscription handles one close. The
			// purchase is retried with false, so a second shortage does not reopen the resources
			// panel.
			EventManager.StopListening(LevelEvent.Pop_resources_Close,onPop_resources_Close_RemoveAds);
			if(onbuyRelife(false))
			{
				onRelifeComplete();
			}else{
				_sublifenum=0;
				// With the count at 0, the test in onPlay passes even when the toggle is on,
				// because 0 is below the maximum. The panel then shows the game-over layout.
				onPlay();
			}
		}

		protected override void onPlay_backwards()
		{
			base.onPlay_backwards();
			// The character plays its relife or death clip only while continues remain; at 0 the
			// game-over pose stays.
			if(_sublifenum>0)
			{
				if(clicktype==Clicktype_gameState.relife){
					image_player.Play("player_relife",0,0);
				}
				else
				{
					image_player.Play("player_die",0,0);
				}
			}
			// Replays the current layout's state from normalized time 2.5 instead of from its
			// start.
			Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash,0,2.5f);
			text_lifenum.text=_sublifenum.ToString();
		}
		/// <summary>
		/// hide动画执行完毕
		/// </summary>
		protected override void onComplete_backwards()
		{
			base.onComplete_backwards();
			onRelifeComplete();
			// Cleared only after GameCtl has the outcome, so a tap during the closing animation is
			// ignored.
			isClick=false;
		}
		/// <summary>
		/// 复活过程结束  这里进入下一阶段游戏
		/// </summary>
		private void onRelifeComplete()
		{
			GameCtl.instance.onClicktype_gameState(clicktype);
		}
		/// <summary>
		///界面动画执行完毕回调 将角色复活  进入hide动画
		/// </summary>
		public void onPop_relife_playComplete()
		{
			// Only the game-over layout acts on its own here; the other layouts wait for a button.
			if(_sublifenum==0)
			{
				StartCoroutine(onGameOver());
			}
		}
		/// <summary>
		/// 游戏结束动画执行完毕
		/// </summary>
		/// <returns>The game over.</returns>
		IEnumerator onGameOver()
		{
			// After a short pause, onClick_gohome sets clicktype to gohome and closes the panel.
			yield return new WaitForSeconds(0.2f);
			onClick_gohome();
		}
		/// <summary>
		/// 点击继续按钮  跳到商品界面
		/// </summary>
		public void onClick_Relife()
		{
			// Blocks double taps until the hide finishes. The flag is cleared in
			// onComplete_backwards, below when the purchase fails, or when an ad fails.
			if(isClick)
				return;
			isClick=true;

			//判断是否有足够金币 跳出商品界面
			//有金币 走继续游戏操作
			if(onbuyRelife())
			{
				// By this point onbuyRelife has already charged the coins and used up one
				// continue.
				ui_pop_relife_ok.Play();
				onShowPop(true);

			}
			else
			{
				isClick=false;
			}

		}
		
		/// <summary>
		/// Price set by the most recent onPlay. It is not updated between openings, so a retry
		/// charges the same amount.
		/// </summary>
		int currentRelifeCoin;
		//购买继续操作
		private bool onbuyRelife(bool isShowpop_resource=true)
		{
			// A true result means the coins were taken; only then is a continue used.
			if(GameCtl.instance.dataCtl.onRelife(currentRelifeCoin))
			{
				//扣除金币

				onRelife();
				return true;
			}

			// If coins are short, the resources panel opens with no entry animation and no back
			// arrow, unless the caller asks to keep it closed.
			if(isShowpop_resource){
				uiCtl.onClick_Show_pop_resource_NoAnimatorAndBack();
			}
			return false;
		}
		/// <summary>
		/// 实际复活逻辑 添加剩余继续次数 复活方式
		/// </summary>
		private void onRelife()
		{
			// clicktype is set here so that every continue path, whether paid, ad or automatic,
			// reports relife.
			_sublifenum--;
			clicktype=Clicktype_gameState.relife;
			
		}
		/// <summary>
		/// 点击看广告继续游戏
		/// </summary>
		public void onClick_Ads()
		{
			if(isClick)
				return;
			isClick=true;
			// On success, one is taken off the ad counter and a continue is used. On failure, the
			// ad button stays disabled for this opening and the guard is released so other buttons
			// work.
			Ads.ShowAds((isOk) => {
				if(isOk){
					GameCtl.instance.dataCtl.onItemAdd_ads(-1);
					onRelife();
					onShowPop(true);
				}else{
					button_ads.interactable=false;
					isClick=false;
				} 
			});
		}
		/// <summary>
		/// 重头玩
		/// </summary>
		public void onClick_replay()
		{
			ui_pop_relife_cancle.Play();
			// Replay takes its count from the stored data, not from Options.lifenum_max.
			_sublifenum=GameCtl.instance.dataCtl.getRelifeCount();
			clicktype=Clicktype_gameState.replay;
			onShowPop(true);
		}
		/// <summary>
		/// 退出当前关卡
		/// </summary>
		public void onClick_gohome()
		{
			ui_pop_relife_cancle.Play();
			// Going home does not change the continue count.
			clicktype=Clicktype_gameState.gohome;
			onShowPop(true);
		}
	}
}
