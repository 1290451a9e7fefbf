/*
 * Initializes the Unity Ads SDK once when the component starts, then offers static helpers that
 * show an ad and report through a callback whether it was watched to the end. Start checks, in
 * order, for an empty ID, an unsupported platform and an SDK that is already initialized before it
 * calls Initialize. ShowAds and isReady only ask the SDK whether an ad is ready; they do not check
 * or trigger initialization themselves.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

namespace TORVARIO
{
    public class Ads : MonoBehaviour
    {
        void Start()
        {
            string gameID = "YOUR_UNITY_ADS_GAME_ID";
            bool testModeEnabled = true;

            // Each branch only logs except the last, so a second Ads component in a scene just
            // logs that initialization is already done.
            if (string.IsNullOrEmpty(gameID))
            {
                Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
            }
            else if (!Advertisement.isSupported)
            {
                Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
            }
            else if (Advertisement.isInitialized)
            {
                Debug.Log("Unity Ads is already initialized.");
            }
            else
            {
                Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameID, testModeEnabled ? "enabled" : "disabled"));
                // The test-mode flag is passed straight through to the SDK together with the game
                // ID.
                Advertisement.Initialize(gameID, testModeEnabled);
            }
        }
        /// <summary>
        /// Gives true only when the ad reaches Finished; Skipped, Failed or no ready ad all give
        /// false. When an ad is shown the callback runs later from the SDK result callback, but
        /// when none is ready it runs at once, before ShowAds returns.
        /// </summary>
        public static void ShowAds(Action<bool> callback)
        {
            if (Advertisement.IsReady())
            {
                Action<ShowResult> getShowResultCallback = (ShowResult result) =>
                {
                    switch (result)
                    {
                        case ShowResult.Finished:
                            Debug.Log("The ad was successfully shown.");
                            callback(true);
                            break;
                        case ShowResult.Skipped:
                            Debug.Log("The ad was skipped before reaching the end.");
                            callback(false);
                            break;
                        case ShowResult.Failed:
                            Debug.LogError("The ad failed to be shown.");
                            callback(false);
                            break;
                    }
                };
                ShowOptions showOptions = new ShowOptions()
                {
                    resultCallback = getShowResultCallback
                };
                // Passes null as the placement ID; the outcome comes back only through
                // showOptions.resultCallback.
                Advertisement.Show(null, showOptions);
            }
            else
                callback(false);
        }

        /// <summary>
        /// Uses the same readiness test as ShowAds, so a caller can decide whether to offer an ad
        /// before calling it.
        /// </summary>
        public static bool isReady()
        {
           return  Advertisement.IsReady();
        }
    }
}
