// Stands in for Stan's Assets "iOS Native" plug-in (global namespace): StoreKit purchases and
// receipts, Game Center, native pop-ups and Twitter/Facebook posting. Nothing is behind it: nobody
// is signed in, there is no receipt and nothing is posted; each call logs what it was asked and
// answers failure where the caller waits for an answer. The game runs as an Android build, so these
// are reached only through code paths for other platforms.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ISN_Singleton<T> where T : class, new()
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

    public static T instance { get { return Instance; } }
}

public class ISN_Error
{
    public ISN_Error(int code, string description)
    {
        Code = code;
        Description = description;
    }

    public int Code { get; private set; }
    public string Description { get; private set; }
}

public class ISN_Result
{
    public ISN_Result(bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }

    public ISN_Result(ISN_Error error)
    {
        IsSucceeded = false;
        Error = error;
    }

    public bool IsSucceeded { get; private set; }
    public ISN_Error Error { get; private set; }
}

public enum InAppPurchaseState
{
    Purchased,
    Restored,
    Deferred,
    Failed
}

public class IOSStoreKitResult : ISN_Result
{
    public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state, ISN_Error error)
        : base(error)
    {
        ProductIdentifier = productIdentifier;
        State = state;
    }

    public string ProductIdentifier { get; private set; }
    public InAppPurchaseState State { get; private set; }
}

public class IOSStoreKitRestoreResult : ISN_Result
{
    public IOSStoreKitRestoreResult(ISN_Error error) : base(error) { }
}

public class IOSStoreKitVerificationResponse
{
    public int status;
    public string productIdentifier;
}

public class ISN_LocalReceiptResult
{
    public ISN_LocalReceiptResult(byte[] receipt) { Receipt = receipt; }

    public byte[] Receipt { get; private set; }
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
    // Never raised: the store is not initialised here.
#pragma warning disable 0067
    public static event Action<ISN_Result> OnStoreKitInitComplete;
#pragma warning restore 0067

    readonly List<object> products = new List<object>();

    public List<object> Products { get { return products; } }

    /// <summary>
    /// Only logs. The plug-in asks StoreKit to restore past purchases and reports each one through
    /// its events; no restore result or event is ever raised here.
    /// </summary>
    public void RestorePurchases()
    {
        Debug.Log("IOSInAppPurchaseManager.RestorePurchases: no store, nothing restored");
    }
}

public class ISN_Security : ISN_Singleton<ISN_Security>
{
    public static event Action<ISN_LocalReceiptResult> OnReceiptLoaded;

    public void RetrieveLocalReceipt()
    {
        Debug.Log("ISN_Security.RetrieveLocalReceipt: no receipt");
        var handler = OnReceiptLoaded;
        if (handler != null) handler(new ISN_LocalReceiptResult(null));
    }
}

public class IOSSocialManager : ISN_Singleton<IOSSocialManager>
{
    public static event Action<ISN_Result> OnTwitterPostResult;
    public static event Action<ISN_Result> OnFacebookPostResult;

    public void TwitterPost(string text, string url, Texture2D texture)
    {
        Debug.Log("IOSSocialManager.TwitterPost " + text + " " + url + ": not signed in, nothing posted");
        var handler = OnTwitterPostResult;
        if (handler != null) handler(new ISN_Result(new ISN_Error(1, "Not signed in")));
    }

    public void FacebookPost(string text, string url, Texture2D texture)
    {
        Debug.Log("IOSSocialManager.FacebookPost " + text + " " + url + ": not signed in, nothing posted");
        var handler = OnFacebookPostResult;
        if (handler != null) handler(new ISN_Result(new ISN_Error(1, "Not signed in")));
    }
}

public static class GameCenterManager
{
    public static bool IsPlayerAuthenticated { get { return false; } }

    public static void ShowLeaderboard(string leaderboardId)
    {
        Debug.Log("GameCenterManager.ShowLeaderboard " + leaderboardId + ": not signed in");
    }
}

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message)
    {
        Debug.Log("IOSNativePopUpManager.showMessage " + title + ": " + message);
    }
}
