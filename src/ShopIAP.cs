/*
 * Runs the store flow that grants purchased items on Android and iOS. On Android, Start registers
 * every ShopBuy under shopContent as a product, subscribes to billing events and connects; once
 * billing and product details load, each ShopBuy is told the store is ready. A purchase is
 * consumed right after it succeeds, and only a successful consume grants the item through
 * UnlockProducts. On iOS, a purchased or restored transaction loads the local receipt, which
 * SendRequest posts to the App Store verifyReceipt service before granting each listed product.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TORVARIO

{


	public class ShopIAP : MonoBehaviour
	{

		public Transform shopContent;

		/// <summary>
		/// Receipt bytes from HandleOnReceiptLoaded, read later by SendRequest.
		/// </summary>
		private byte[] ReceiptData = null;	

		void Start()
		{

            // While a connection attempt is in progress this component neither registers products
            // nor notifies items.
            if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.IsConnectingToServiceInProcess)
            {
                return;
            }
			

			if(!SA_Singleton<AndroidInAppPurchaseManager>.Instance.IsConnected) {

                this.initStore();

			} else {
				OnStoreKitInitComplete();
			}


		}


		private void initStore()
		{ 
			// Iterating a Transform visits its direct children; each must carry a ShopBuy, since
			// the lookup result is used without a null check.
			foreach(var item in shopContent){

                ShopBuy shopBuy = ((Transform)item).GetComponent<ShopBuy>();
                shopBuy.init();

                // Registers the store id for this item; UnlockProducts later turns a SKU back into
                // an item id with getIditemFromIAPProductId.
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(Options.getIAPProductId(shopBuy.iditem));   

            }

            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;


            SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore("YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY");

			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			SA_Singleton<GooglePlayConnection>.Instance.Connect();

		}

		void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
			if(result.IsSuccess) {
			} else {
			}
		}

		private void OnStoreKitInitComplete() { 

			foreach(var item in shopContent){
				((Transform)item).GetComponent<ShopBuy>().OnStoreKitInitComplete();
			}
		}


		private void UnlockProducts(string ProductIdentifier) {


			// Hides the busy popup first, so it closes even when the item was already owned.
			GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
			string iditem = getIditemFromIAPProductId(ProductIdentifier);

			// Items already marked as bought are skipped, so a receipt that repeats an owned
			// product grants nothing twice.
			if (!GameCtl.instance.dataCtl.getIsBuy (iditem)) {
				// Applies the item's data from Service, then saves user item data before updating
				// the shop UI.
				ItemDataCtl.instance.getItemdatasFormItemDataUpdataStructures(Service.instance.getItem_outidequips(iditem));
				Service.instance.saveuseritemdata();


                foreach (var item in shopContent)
                {
                    ShopBuy shopBuy = ((Transform)item).GetComponent<ShopBuy>();
                    if (iditem == shopBuy.iditem)
                    {
                        shopBuy.onBuyComplete();
                        break;
                    }
                }



			}
		}
	


		public static string getIditemFromIAPProductId(string productId){

			// Takes the second '_'-separated part, e.g. "pack_12" gives "12"; an id with no '_'
			// throws IndexOutOfRangeException.
			return productId.Split(new char[]{'_'})[1];
		}





		private void OnProductPurchased(BillingResult result) {


			GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);

			if(result.isSuccess) {
				OnProcessingPurchasedProduct(result.purchase);
			} else {

			} 




			Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);


			Debug.Log(result.purchase.originalJson);


		}

		private void OnProductConsumed(BillingResult result) {

			if(result.isSuccess) {
				OnProcessingConsumeProduct(result.purchase);
			} else {

			} 

			Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
		}



		private void OnBillingConnected(BillingResult result){


            // Unsubscribes first so a later setup result does not request product details again.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
			if(result.isSuccess) {
				SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
                // This handler also unsubscribes itself after its one result.
                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			}


			Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message); 

		}

		private void OnRetrieveProductsFinised(BillingResult result) {

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
			if(result.isSuccess) {

				Debug.Log("Loaded products names");  

				foreach(GoogleProductTemplate actualProduct in  AndroidInAppPurchaseManager.instance.Inventory.Products) {
					Debug.Log(actualProduct.Title);
					Debug.Log(actualProduct.OriginalJson);
				}
 


				// Tells every ShopBuy under shopContent that the store is ready, only after a
				// successful product load.
				OnStoreKitInitComplete();


			} else {
			}


			Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);

		}



		private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
			// Consuming right away lets the same SKU be bought again.
			consume(purchase.SKU);
		}	

		private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
			UnlockProducts(purchase.SKU);

		}

		public void purchase(string SKU){
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(SKU);
		}

		public static void consume(string SKU){
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);   
		}



	
		/// <summary>
		/// iOS counterpart of the ready notice: it unsubscribes itself and notifies items only when
		/// StoreKit init succeeded.
		/// </summary>
		private void OnStoreKitInitComplete (ISN_Result result) {
			IOSInAppPurchaseManager.OnStoreKitInitComplete -= OnStoreKitInitComplete;

			if(result.IsSucceeded) {

				Debug.Log("Inited successfully, Available products count: " + ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products.Count.ToString());

				OnStoreKitInitComplete();
			} else {

				Debug.Log("StoreKit Init Failed.  Error code: " + result.Error.Code + "\n" + "Error description:" + result.Error.Description);
			}
		}

		private void OnTransactionComplete(IOSStoreKitResult result) {
            

			Debug.Log("OnTransactionComplete: " + result.ProductIdentifier);
			Debug.Log("OnTransactionComplete: state: " + result.State);
			
			// Purchased and Restored both go through receipt verification; Deferred leaves the
			// popup open and grants nothing.
			switch(result.State) {
			case InAppPurchaseState.Purchased:
			case InAppPurchaseState.Restored:

                ISN_Security.OnReceiptLoaded += HandleOnReceiptLoaded;
                ISN_Singleton<ISN_Security>.Instance.RetrieveLocalReceipt();
                    

				break;
			case InAppPurchaseState.Deferred:

				break;
			case InAppPurchaseState.Failed:
				Debug.Log("Transaction failed with error, code: " + result.Error.Code);
				Debug.Log("Transaction failed with error, description: " + result.Error.Description);
				GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
				break;
			}
		}


        private void HandleOnReceiptLoaded(ISN_LocalReceiptResult result) {

            ISN_Security.OnReceiptLoaded -= HandleOnReceiptLoaded;

            Debug.Log("taltador_HandleOnReceiptLoaded");
            // A missing receipt just closes the popup without granting anything.
            if (result.Receipt != null) {

                ReceiptData = result.Receipt;
                StartCoroutine(SendRequest());
            
            }else{
                GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
            }
        }

        IEnumerator SendRequest() {


            Debug.Log("taltador_SendRequest");
            string url= "https://buy.itunes.apple.com/verifyReceipt";

            // A systemdata "isTest" value of 1 switches verification to the sandbox endpoint; a
            // non-numeric value makes int.Parse throw.
            if(Service.instance.systemdata!=null && int.Parse(Service.instance.systemdata["isTest"].ToString())==1){
                url = "https://sandbox.itunes.apple.com/verifyReceipt";
            }

            
            Debug.Log(url);
            string base64string =  System.Convert.ToBase64String(ReceiptData);
            // verifyReceipt expects a JSON body whose receipt-data field holds the Base64 receipt.
            string data = JsonConvert.SerializeObject(new Dictionary<string,object>(){
				{"receipt-data",base64string}
            }); 
            Debug.Log("taltador_" + data);


			byte[] binaryData = System.Text.Encoding.UTF8.GetBytes(data);

			// Passing post data makes WWW send a POST; the coroutine resumes when the response
			// arrives.
			WWW www = new WWW(url,binaryData);

            yield return www;

            if(www.error == null) {

                JObject ob = JObject.Parse(www.text);



                // Status 0 means Apple accepted the receipt; every in_app entry is then passed to
                // UnlockProducts, which skips items already owned.
                if (ob["status"] != null && (int)ob["status"] == 0) {
                    // transaction verified sucessfully
    
                    JObject[] products = ((JArray)ob["receipt"]["in_app"]).Cast<JObject>().ToArray();
                    for (int i = 0; i < products.Length; i++) {
                           
                        UnlockProducts(products[i]["product_id"].ToString());

                    }

                } else {

                    if (ob["status"] != null) {
                        // Any other status is shown to the player as a raw code before the popup
                        // closes.
                        IOSNativePopUpManager.showMessage("Error: ", ob["status"].ToString());
                    }
                   
					GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
					
                }       


            }else{
               Debug.Log(www.error);
				GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
			}

        }
	
		private void OnVerificationComplete(IOSStoreKitVerificationResponse resp) {
			if(resp.status == 0) {
				Debug.Log("Transaction is valid");
				UnlockProducts(resp.productIdentifier);
			}
		}
	
		private void OnRestoreComplete(IOSStoreKitRestoreResult res) {
			// A successful restore only shows a message here; failure closes the busy popup.
			if(res.IsSucceeded) {
				IOSNativePopUpManager.showMessage("Success", "Restore Compleated");

			} else {
				
				GameCtl.instance.UiCtl.on_Show_pop_shop_buying(false);
			}
		}
	
	
	



	}
}
