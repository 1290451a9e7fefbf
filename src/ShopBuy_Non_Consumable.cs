/*
 * Buy button for an item bought only once. It is disabled once the item id is marked as bought,
 * which is checked on Start, on every enable and after each completed purchase.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 非消耗型商品购买操作 当前主要用于移除广告商品
	/// </summary>
	public class ShopBuy_Non_Consumable : ShopBuy {
		protected virtual void Start()
		{
			onUpdateState();
		}
		void OnEnable()
		{
			onUpdateState();
		}
		
		public override void onBuyComplete() {
			base.onBuyComplete();
			onUpdateState();
		}
		/// <summary>
		/// 更新按钮点击状态
		/// </summary>
		/// <returns><c>true</c>,以购买,按钮不可用,<c>false</c> if on update state.</returns>
		protected virtual bool onUpdateState() {
			// Returns false once bought. This class never enables the button again.
			if(GameCtl.instance.dataCtl.getIsBuy(iditem))
			{
				button.interactable=false;
				return false;
			}
			return true;
		}
	}
}
