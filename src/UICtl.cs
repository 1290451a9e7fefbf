using UnityEngine;
namespace TORVARIO
{
	/// <summary>
	/// 管理UI显示及排序
	/// </summary>
	public class UICtl : MonoBehaviour {
		/// <summary>
		/// 商品面板
		/// </summary>
		public Pop_shop pop_shop;

		public Pop_set pop_set;

		public Pop_share pop_share;

		public Pop_pause pop_pause;
		
		public Pop_resume pop_resume;

		/// <summary>
		/// 转轮面板
		/// </summary>
		public Pop_SpinWheel pop_SpinWheel;
		/// <summary>
		/// 购买提示面板
		/// </summary>
		public ModelWindow pop_shop_buying;

		void Start()
		{
		
		}




		/// <summary>
		/// Only ever written by callbackGetDatatime.
		/// </summary>
		System.DateTime date;
		void callbackGetDatatime(System.DateTime date)
		{
			this.date=date;
		}

		/// <summary>
		/// 点击左边商店按钮 显示左边商店面板
		/// </summary>
		public void onClick_Show_pop_shop()
		{
			pop_shop.onShowPop(false);
		}
		/// <summary>
		/// 点击余额不足按钮 ,用于游戏内余额不足 复活需要，显示右边金币面板
		/// </summary>
		public void onClick_Show_pop_resource_withAnimatorNoBack()
		{
			// Argument order is (isShowBeginAnimator, isGoback).
			pop_shop.onShow_Pop_resources (true,false);
		}
		/// <summary>
		/// 点击主界面金币按钮，显示右边金币面板
		/// </summary>
		public void onClick_Show_pop_resource_withAnimatorAndBack()
		{
			pop_shop.onShow_Pop_resources (true,true);
		}
		/// <summary>
		/// 显示右侧资源面版时没有任何动画
		/// </summary>
		public void onClick_Show_pop_resource_NoAnimatorWithBack()
		{
			// No entry animation, back arrow shown.
			pop_shop.onShow_Pop_resources (false,true);
		}
		/// <summary>
		/// 显示右侧资源面版 没有动画 也没有回退箭头
		/// </summary>
		public void onClick_Show_pop_resource_NoAnimatorAndBack()
		{
			// Passes false for both: no entry animation and no back arrow. Pop_relife uses this
			// when coins run short.
			pop_shop.onShow_Pop_resources (false,false);
		}

		/// <summary>
		/// 显示设置
		/// </summary>
		public void onClick_Show_pop_set()
		{
			pop_set.onShowPop(false);
		}

		/// <summary>
		/// 显示分享
		/// </summary>
		public void onClick_Show_pop_share()
		{
			pop_share.onShowPop(false);
		}

		/// <summary>
		/// 显示暂停界面
		/// </summary>
		public void onClick_Show_pop_pause(){
			pop_pause.onShowPop (false);
		}

		/// <summary>
		/// 显示继续界面
		/// </summary>
		public void onClick_Show_pop_resume(){
			pop_resume.onShowPop (false);
		}
		/// <summary>
		/// 显示转轮
		/// </summary>
		public void onClick_Show_pop_SpinWheel()
		{
			pop_SpinWheel.onShowPop(false);
		}
		/// <summary>
		/// 显示或者隐藏购买模态窗口
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> we are is active.</param>
		public void on_Show_pop_shop_buying(bool isActive)
		{
			pop_shop_buying.OnTrigger(isActive);
		}

		public void onShowLeaderboards() {
			// Android opens the Google Play leaderboard. Every other platform takes the Game
			// Center path and shows a message when not signed in.
			if(Application.platform == RuntimePlatform.Android) {
				SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(Options.Leaderboard_Android);
			} else {
				if (GameCenterManager.IsPlayerAuthenticated) {
					GameCenterManager.ShowLeaderboard(Options.Leaderboard_IOS);
				} else {
					IOSNativePopUpManager.showMessage("GameCenter", "Not logged!");			
				}
				
			}

		}
	}
}
