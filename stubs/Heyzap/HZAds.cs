// Stand-in for the Heyzap ads SDK's HZInterstitialAd, HZIncentivizedAd and HZBannerAd (answers through the listeners at once; no fill unless a test set it).
namespace Heyzap
{
    public class HZFullscreenAd<T>
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        internal static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }

        public static void Fetch()
        {
            s_Listener?.Invoke(HeyzapAds.Fills ? "available" : "fetch_failed", HZShowOptions.DEFAULT_TAG);
        }

        public static bool IsAvailable()
        {
            return HeyzapAds.Fills;
        }

        protected static void Show(string kind, string tag, params string[] states)
        {
            if (!HeyzapAds.Fills)
            {
                s_Listener?.Invoke("failed", tag);
                return;
            }
            UnityEngine.Debug.Log("Heyzap " + kind + " shown: " + tag);
            foreach (var state in states)
            {
                s_Listener?.Invoke(state, tag);
            }
        }
    }

    public class HZInterstitialAd : HZFullscreenAd<HZInterstitialAd>
    {
        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            Show("interstitial", showOptions.Tag, "show", "hide");
        }
    }

    public class HZIncentivizedAd : HZFullscreenAd<HZIncentivizedAd>
    {
        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            Show("rewarded video", showOptions.Tag, "show", "incentivized_result_complete", "hide");
        }
    }

    public class HZBannerAd
    {
        public delegate void BannerListener(string bannerState, string bannerTag);

        internal static BannerListener s_Listener;

        public static void SetDisplayListener(BannerListener listener)
        {
            s_Listener = listener;
        }

        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            if (!HeyzapAds.Fills)
            {
                s_Listener?.Invoke("error", showOptions.Tag);
                return;
            }
            UnityEngine.Debug.Log("Heyzap banner shown at " + showOptions.Position + ": " + showOptions.Tag);
            s_Listener?.Invoke("loaded", showOptions.Tag);
        }

        /// <summary>
        /// The body is empty in this stub, so no listener is called, whereas the real Heyzap SDK's
        /// Hide removes a banner that is showing.
        /// </summary>
        public static void Hide()
        {
        }
    }
}
