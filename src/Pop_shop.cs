using UnityEngine;
namespace TORVARIO
{
	/// <summary>
	/// 管理商品面板
	/// </summary>
	public class Pop_shop : Pop_base {
		/// <summary>
		/// 右页面板 礼物
		/// </summary>
		public GameObject pop_powerups;
		/// <summary>
		/// 右页面板 金币
		/// </summary>
		public GameObject pop_resources;
		/// <summary>
		/// 右页面板 角色
		/// </summary>
		public GameObject pop_character;
	    /// <summary>
	    /// The shop root is activated and all three right panels hidden before base.onPlay, so the
	    /// shop never opens with a right panel showing.
	    /// </summary>
	    protected override void onPlay ()
	    {
			gameObject.SetActive(true);
			pop_powerups.SetActive(false);
			pop_resources.SetActive(false);
			pop_character.SetActive(false);
			base.onPlay ();
	    }
	    protected override void onPlay_backwards()
		{
			base.onPlay_backwards ();
			Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash,0,1);
	    }
		/// <summary>
		/// 显示pop_powerups
		/// </summary>
		public void onShow_Pop_powerups()
	    {	
			onShowPop (pop_powerups);
	    }
		/// <summary>
		/// 显示pop_resources
		/// </summary>
		/// <param name="isShowBeginAnimator">If set to <c>true</c> 是否有进入动画.</param>
		/// <param name="isGoback">If set to <c>true</c> 是否有后退按钮.</param>
		public void onShow_Pop_resources(bool isShowBeginAnimator,bool isGoback)
	    {	
			pop_powerups.SetActive(false);
			pop_character.SetActive(false);
			// Both flags are written before onShowPop, because Pop_resources.onPlay reads them
			// while opening.
			pop_resources.GetComponent<Pop_resources>().isShowBeginAnimator=isShowBeginAnimator;
			pop_resources.GetComponent<Pop_resources>().isGoback=isGoback;
			onShowPop (pop_resources);
	    }
		/// <summary>
		/// 显示pop_character
		/// </summary>
		public void onShow_Pop_character()
	    {	
			// Clears the character unlock count and saves it before the panel opens.
			GameCtl.instance.dataCtl.Zero_itemdata_Character_unlock_number();
			Service.instance.saveuseritemdata();
			onShowPop(pop_character);
	    }
		/// <summary>
		/// 统一显示右侧三个面板功能
		/// </summary>
		/// <param name="ob">Ob.</param>
		private void onShowPop(GameObject ob)
		{
			// The shop root is hidden while a right panel is open. onGobackShop shows it again.
			ob.SetActive(true);
			gameObject.SetActive(false);
			ob.GetComponent<Pop_base>().onShowPop(false);

		}
		/// <summary>
		/// 重新调用pop_shop
		/// </summary>
		public void onGobackShop()
		{
			onPlay ();
			// Re-opens the shop already at its final pose, with no entry animation.
			onPlayPos(1.0f);
		}



	}
}
