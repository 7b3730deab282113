// Stand-in for the Facebook SDK's Facebook.Unity.FB: init, app activation, link sharing (answers shared)
// and Canvas payments (billing: answers cancelled, never paid). Every call is a ServiceLog line.
using System;
using Stubs;

namespace Facebook.Unity
{
    /// <summary>
    /// Unlike the SDK, which throws when a call comes before FB.Init, every call here works without
    /// Init.
    /// </summary>
    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static void Init()
        {
            IsInitialized = true;
            ServiceLog.Add("facebook: Init");
        }

        public static void ActivateApp()
        {
            ServiceLog.Add("facebook: ActivateApp");
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL,
            FacebookDelegate<IShareResult> callback)
        {
            ServiceLog.Add("facebook: ShareLink " + contentURL + " \"" + contentTitle + "\" -> shared");
            if (callback != null)
            {
                // The callback runs before ShareLink returns, where the SDK answers later.
                callback(new StandInResult(false, "{\"shared\":\"" + contentURL + "\",\"title\":\"" + contentTitle + "\"}"));
            }
        }

        public static class Canvas
        {
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                string requestId, string pricepointId, string testCurrency,
                FacebookDelegate<Facebook.Unity.Canvas.IPayResult> callback)
            {
                ServiceLog.Add("facebook: Canvas.Pay " + product + " " + action + " x" + quantity + " -> cancelled");
                if (callback != null)
                {
                    callback(new StandInResult(true, "{\"product\":\"" + product + "\",\"cancelled\":true}"));
                }
            }
        }
    }
}
