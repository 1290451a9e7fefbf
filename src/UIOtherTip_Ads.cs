/*
 * Button that grants coins for watching an ad. Its visibility is worked out again on Start and
 * whenever its own item or the "201" item raises an event.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 点击观看视频获取金币按扭
	/// </summary>
	public class UIOtherTip_Ads : MonoBehaviour {
		public string iditem;
		string iditem_removeAds;
		
		ItemData itemdata;

		public AudioSource audio_coinAdd;
		protected virtual void Start () {
			iditem_removeAds="201";
			itemdata=ItemDataCtl.instance.getItemDataFormIditem(iditem);
			
			onEvent();
			EventManager.StartListening(EventManager.getItemdataEventStr(iditem),onEvent);
			//消除广告
			EventManager.StartListening(EventManager.getItemdataEventStr(iditem_removeAds),onEvent);
		}
		
		
		void OnDestroy()
		{
			EventManager.StopListening(EventManager.getItemdataEventStr(iditem),onEvent);
			EventManager.StopListening(EventManager.getItemdataEventStr(iditem_removeAds),onEvent);
		}
		
		protected virtual void onEvent()
		{
			// The checks run in order: the "201" toggle hides the button first, then a zero count
			// hides it, and otherwise ad readiness decides.
			bool isRemoveAds=ItemDataCtl.instance.getIsToggle (iditem_removeAds);
			//移除广告后 不现实广告按钮
			if (isRemoveAds) {
				this.gameObject.SetActive(false);
				return ;
			}
			//金币数量为0时隐藏自己 并判断广告是否准备完毕
			if (itemdata.current_num_user == 0) {

				this.gameObject.SetActive(false);
			}

			else if (Ads.isReady()) {
				this.gameObject.SetActive(true);
			} else {
				this.gameObject.SetActive(false);
			}

		}
		/// <summary>
		/// 点击获取免费金币事件
		/// 
		/// 1.显示广告 gem+300
		/// </summary>
		public void onClick()
		{
			// On success, one is taken from the ad counter, 300 coins are added and the data is
			// saved. A failed ad hides the button.
			Ads.ShowAds ((isOk)=>{
				if(isOk){
					GameCtl.instance.dataCtl.onItemAdd_ads(-1);

					GameCtl.instance.dataCtl.Add_Coin (300);
					audio_coinAdd.Play();
					Service.instance.saveuseritemdata();
				}else{
					this.gameObject.SetActive(false);
				} 
				
			} );
		}
	}
}
