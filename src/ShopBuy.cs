using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
namespace TORVARIO
{
	/// <summary>
	/// 商品项逻辑
	/// 1.购买逻辑
	/// 2.购买完成后逻辑 商品显示
	/// 3.商品数量刷新
	/// </summary>
	public class ShopBuy : MonoBehaviour {
		/// <summary>
		/// 物品id
		/// </summary>
		public string iditem;
		/// <summary>
		/// 显示获得物品数量
		/// </summary>
		public Text text_outcount;
		/// <summary>
		/// 显示availibility平台付款金额
		/// </summary>
		public Text text_qpoint;
		/// <summary>
		/// 购买按钮
		/// </summary>
		public Button button;
		/// <summary>
		/// 播放购买商品成功后的音效
		/// </summary>
		public AudioSource AudioSource_pop_powerups;
		
		JToken item;
		/// <summary>
		/// 商品对应获得的特性
		/// </summary>
		JObject[] outidequips;
		void Awake ()
		{
			outidequips=Service.instance.getItem_outidequips(iditem);
			if(text_outcount)
				text_outcount.text = outidequips[0]["num"].ToString ();
		}

		public void init()
		{

		}
		/// <summary>
		/// 事件广播 显示购买商品对应的价格
		/// </summary>
		public void OnStoreKitInitComplete() {
			
			text_qpoint.text =  SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(Options.getIAPProductId (iditem)).Price.ToString(); 
		}
	
		/// <summary>
		/// 购买方法设置
		/// </summary>
		public virtual void onBuy()
		{
			GameCtl.instance.UiCtl.on_Show_pop_shop_buying(true);
			//根据机器类型调用android支付
			#if UNITY_ANDROID && !UNITY_EDITOR

			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase (Options.getIAPProductId(iditem));
			#else
			
			StartCoroutine(onAndroidBuyTest());
			#endif
		}

		IEnumerator onAndroidBuyTest()
		{
			yield return new WaitForSeconds(5);
			AndroidMessage.Create("error", "尚未接入支付系统");
			GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
		}

		
		/// <summary>
		/// 购买完成后相关逻辑
		/// </summary>
		public virtual void onBuyComplete() {


			//播放商品获得动画
			transform.FindChild("Image").GetComponent<Animator>().Play("powerupComplete",0,0);
			//播放发光动画
			transform.FindChild("partice").GetComponent<Animator>().Play("star",0,0);
			//播放获得商品音效
			AudioSource_pop_powerups.Play();
		}
	}
}
