// Stands in for Stan's Assets "Android Native" plug-in (global namespace): Google Play billing,
// the Google Play connection and leaderboards, native message boxes and the share intent.
// There is no store and no Google service behind it: setup and product details fail, purchases are
// unpaid, nobody is signed in and nothing is posted; each call logs what it was asked. Results
// arrive as events on a later frame, as they do from the device. Only a test may give the store
// products and mark purchases paid (the Test* members below).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : class, new()
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null) _instance = new T();
            return _instance;
        }
    }
}

// Delivers the plug-in's results on the next frame.
internal class AndroidNativeCallbacks : MonoBehaviour
{
    static readonly Queue<Action> pending = new Queue<Action>();
    static AndroidNativeCallbacks runner;

    public static void Later(Action action)
    {
        pending.Enqueue(action);
        if (runner == null)
        {
            GameObject go = new GameObject("AndroidNativeCallbacks");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AndroidNativeCallbacks>();
        }
    }

    public static void Clear()
    {
        pending.Clear();
    }

    void Update()
    {
        int count = pending.Count;
        for (int i = 0; i < count && pending.Count > 0; i++)
        {
            pending.Dequeue()();
        }
    }
}

public class BillingResult
{
    internal const int RESPONSE_OK = 0;
    internal const int RESPONSE_USER_CANCELED = 1;
    internal const int RESPONSE_BILLING_UNAVAILABLE = 3;
    internal const int RESPONSE_ITEM_UNAVAILABLE = 4;
    internal const int RESPONSE_ITEM_NOT_OWNED = 8;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }

    public int response { get; private set; }
    public string message { get; private set; }
    public GooglePurchaseTemplate purchase { get; private set; }
    public bool isSuccess { get { return response == RESPONSE_OK; } }
}

public class GoogleProductTemplate
{
    public string SKU { get; set; }
    public string Title { get; set; }
    public string Price { get; set; }
    public string OriginalJson { get; set; }
}

public class GooglePurchaseTemplate
{
    public string SKU { get; set; }
    public string originalJson { get; set; }
}

public class AndroidInventory
{
    readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();

    public List<GoogleProductTemplate> Products { get { return products; } }

    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        return products.Find(p => p.SKU == SKU);
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    // Test hooks: the products the store offers and whether purchases get paid. Only tests set them.
    static readonly List<GoogleProductTemplate> testProducts = new List<GoogleProductTemplate>();
    public static bool TestPurchasesPaid;

    public static void TestSetProducts(params GoogleProductTemplate[] products)
    {
        testProducts.Clear();
        if (products != null) testProducts.AddRange(products);
    }

    // Forgets the test products, the paid flag, the connection, the inventory and undelivered results.
    public static void TestReset()
    {
        testProducts.Clear();
        TestPurchasesPaid = false;
        Instance.IsConnected = false;
        Instance.IsConnectingToServiceInProcess = false;
        Instance.Inventory.Products.Clear();
        Instance.owned.Clear();
        AndroidNativeCallbacks.Clear();
    }

    public static AndroidInAppPurchaseManager instance { get { return Instance; } }

    readonly AndroidInventory inventory = new AndroidInventory();
    readonly Dictionary<string, GooglePurchaseTemplate> owned = new Dictionary<string, GooglePurchaseTemplate>();

    public AndroidInventory Inventory { get { return inventory; } }
    public bool IsConnected { get; private set; }
    public bool IsConnectingToServiceInProcess { get; private set; }

    /// <summary>
    /// Only logs the SKU, unlike the plug-in, where added SKUs are the products whose details are
    /// fetched; RetrieveProducDetails here fills the inventory with the test products, whatever
    /// SKUs were added.
    /// </summary>
    public void AddProduct(string SKU)
    {
        Debug.Log("AndroidInAppPurchaseManager.AddProduct " + SKU);
    }

    /// <summary>
    /// The public key is ignored, so no purchase signature is ever checked here; on a device,
    /// Google Play billing verifies purchases against this key.
    /// </summary>
    public void LoadStore(string base64EncodedPublicKey)
    {
        Debug.Log("AndroidInAppPurchaseManager.LoadStore");
        IsConnectingToServiceInProcess = true;
        AndroidNativeCallbacks.Later(() =>
        {
            IsConnectingToServiceInProcess = false;
            BillingResult result;
            if (testProducts.Count > 0)
            {
                IsConnected = true;
                result = new BillingResult(BillingResult.RESPONSE_OK, "Setup successful", null);
            }
            else
            {
                IsConnected = false;
                result = new BillingResult(BillingResult.RESPONSE_BILLING_UNAVAILABLE, "Billing unavailable: no store on this device", null);
            }
            Raise(ActionBillingSetupFinished, result);
        });
    }

    public void RetrieveProducDetails()
    {
        Debug.Log("AndroidInAppPurchaseManager.RetrieveProducDetails");
        AndroidNativeCallbacks.Later(() =>
        {
            BillingResult result;
            if (IsConnected)
            {
                inventory.Products.Clear();
                inventory.Products.AddRange(testProducts);
                result = new BillingResult(BillingResult.RESPONSE_OK, "Products retrieved", null);
            }
            else
            {
                result = new BillingResult(BillingResult.RESPONSE_BILLING_UNAVAILABLE, "Billing unavailable: no store on this device", null);
            }
            Raise(ActionRetrieveProducsFinished, result);
        });
    }

    public void Purchase(string SKU)
    {
        Debug.Log("AndroidInAppPurchaseManager.Purchase " + SKU);
        AndroidNativeCallbacks.Later(() =>
        {
            var purchase = new GooglePurchaseTemplate { SKU = SKU, originalJson = "" };
            BillingResult result;
            if (!IsConnected)
                result = new BillingResult(BillingResult.RESPONSE_BILLING_UNAVAILABLE, "Billing unavailable: no store on this device", purchase);
            else if (testProducts.Find(p => p.SKU == SKU) == null)
                result = new BillingResult(BillingResult.RESPONSE_ITEM_UNAVAILABLE, "Item unavailable: " + SKU, purchase);
            else if (!TestPurchasesPaid)
                result = new BillingResult(BillingResult.RESPONSE_USER_CANCELED, "Purchase not paid", purchase);
            else
            {
                // A paid purchase gets only a product id and purchase state, with no order id,
                // purchase token or signature as a real Google Play purchase carries, so code
                // reading other fields finds none.
                purchase.originalJson = "{\"productId\":\"" + SKU + "\",\"purchaseState\":0}";
                owned[SKU] = purchase;
                result = new BillingResult(BillingResult.RESPONSE_OK, "Purchase successful", purchase);
            }
            Raise(ActionProductPurchased, result);
        });
    }

    public void Consume(string SKU)
    {
        Debug.Log("AndroidInAppPurchaseManager.Consume " + SKU);
        AndroidNativeCallbacks.Later(() =>
        {
            GooglePurchaseTemplate purchase;
            BillingResult result;
            // Ownership lasts only until TestReset or the end of the run, while Google Play keeps
            // owned items across sessions until they are consumed; a Consume with no paid Purchase
            // before it reports the item as not owned.
            if (owned.TryGetValue(SKU, out purchase))
            {
                owned.Remove(SKU);
                result = new BillingResult(BillingResult.RESPONSE_OK, "Consume successful", purchase);
            }
            else
            {
                purchase = new GooglePurchaseTemplate { SKU = SKU, originalJson = "" };
                result = new BillingResult(BillingResult.RESPONSE_ITEM_NOT_OWNED, "Item not owned: " + SKU, purchase);
            }
            Raise(ActionProductConsumed, result);
        });
    }

    static void Raise(Action<BillingResult> handler, BillingResult result)
    {
        if (handler != null) handler(result);
    }
}

public class GooglePlayConnectionResult
{
    public GooglePlayConnectionResult(bool isSuccess) { IsSuccess = isSuccess; }

    public bool IsSuccess { get; private set; }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect()
    {
        Debug.Log("GooglePlayConnection.Connect: not signed in");
        AndroidNativeCallbacks.Later(() =>
        {
            var handler = ActionConnectionResultReceived;
            if (handler != null) handler(new GooglePlayConnectionResult(false));
        });
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public void SubmitScoreById(string leaderboardId, long score)
    {
        Debug.Log("GooglePlayManager.SubmitScoreById " + leaderboardId + " " + score + ": not signed in, nothing posted");
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        Debug.Log("GooglePlayManager.ShowLeaderBoardById " + leaderboardId + ": not signed in");
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Debug.Log("AndroidMessage.Create " + title + ": " + message);
        return new AndroidMessage();
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        Debug.Log("AndroidSocialGate.StartShareIntent " + caption + " (" + packageNamePattern + "): " + message + " - nothing posted");
    }
}
