/*
 * Handles the restore-purchases button: on Android it waits five seconds, shows an error dialog
 * and closes the busy popup; elsewhere it opens the popup and asks the iOS purchase manager to
 * restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TORVARIO{
	public class ShopRestorePurchases : MonoBehaviour {



		public void onClick_RestorePurchases(){


			if(Application.platform == RuntimePlatform.Android){
				StartCoroutine(onAndroidBuyTest());
			}else{
                
				GameCtl.instance.UiCtl.on_Show_pop_shop_buying(true);
				ISN_Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases();

			}
 
		}

		IEnumerator onAndroidBuyTest(){


			yield return new WaitForSeconds (5.0f);

			AndroidMessage.Create ("error", "尚未接入支付系统");
			GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
		}

	}	
}
