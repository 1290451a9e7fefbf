/*
 * Shares a fixed message and a texture to Twitter or Facebook. On Android it starts a share intent
 * narrowed by a package filter; on other platforms it posts through IOSSocialManager with the
 * message, the store link and the texture. Post results arrive through IOSSocialManager events
 * that are subscribed in Start and removed in OnDestroy. A failed post shows a native message box.
 */
using UnityEngine;

namespace TORVARIO
{
    public class SharreCtl : MonoBehaviour
    {
        public Texture2D shareTexture;

        private Texture2D _shareTexture;
        private string url = "https://itunes.apple.com/app/tombs-run/id1124724647";
        private string message = "Tombs Run";

        // Use this for initialization
        void Start()
        {

            // The reference is taken once in Start, so assigning shareTexture later does not
            // change what is shared.
            _shareTexture = shareTexture;

            IOSSocialManager.OnTwitterPostResult += HandleOnTwitterPostResult;
            IOSSocialManager.OnFacebookPostResult += HandleOnFacebookPostResult;
        }

        void OnDestroy()
        {
            IOSSocialManager.OnTwitterPostResult -= HandleOnTwitterPostResult;
            IOSSocialManager.OnFacebookPostResult -= HandleOnFacebookPostResult;
        }

        void HandleOnTwitterPostResult(ISN_Result res)
        {
            // A successful post gets no feedback; only failures show a message.
            if (res.IsSucceeded)
            {
            }
            else
            {
                IOSNativePopUpManager.showMessage("Sorry", "You can't send a tweet right now, make sure your device has an internet connection and you have at least one Twitter account setup");
            }
        }

        void HandleOnFacebookPostResult(ISN_Result res)
        {
            if (res.IsSucceeded)
            {
            }
            else
            {
                IOSNativePopUpManager.showMessage("Sorry", "You can't share on facebook right now, make sure your device has an internet connection and you have at least one Facebook account setup");
            }
        }

        public void onShare_Twitter()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The last argument is the package filter that selects which app receives the
                // intent.
                AndroidSocialGate.StartShareIntent("Share", message, _shareTexture, "twi");
            }
            else
            {
                ISN_Singleton<IOSSocialManager>.instance.TwitterPost(message, url, _shareTexture);
            }
        }

        public void onShare_Facebook()
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                // The same intent, filtered by the Facebook app's package name.
                AndroidSocialGate.StartShareIntent("Share", message, _shareTexture, "facebook.katana");
            }
            else
            {
                ISN_Singleton<IOSSocialManager>.instance.FacebookPost(message, url, _shareTexture);
            }
        }
    }
}
