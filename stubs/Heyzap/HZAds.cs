// Stand-in for the Heyzap ads SDK's HZInterstitialAd, HZIncentivizedAd and HZBannerAd (answers through the listeners at once; no fill unless a test set it).
namespace Heyzap
{
    public partial class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }

        private static void Notify(string state, string tag)
        {
            if (s_Listener != null)
            {
                s_Listener(state, tag);
            }
        }

        public static void Fetch()
        {
            Fetch(HZShowOptions.DEFAULT_TAG);
        }

        public static void Fetch(string tag)
        {
            Notify(HeyzapAds.Fills ? "available" : "fetch_failed", tag ?? HZShowOptions.DEFAULT_TAG);
        }

        public static bool IsAvailable()
        {
            return HeyzapAds.Fills;
        }

        public static bool IsAvailable(string tag)
        {
            return HeyzapAds.Fills;
        }

        public static void Show()
        {
            ShowWithOptions(new HZShowOptions());
        }

        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            var tag = showOptions != null ? showOptions.Tag : HZShowOptions.DEFAULT_TAG;
            if (!HeyzapAds.Fills)
            {
                Notify("failed", tag);
                return;
            }
            UnityEngine.Debug.Log("Heyzap interstitial shown: " + tag);
            Notify("show", tag);
            Notify("hide", tag);
        }

        internal static void ResetState()
        {
            s_Listener = null;
        }
    }

    public partial class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }

        private static void Notify(string state, string tag)
        {
            if (s_Listener != null)
            {
                s_Listener(state, tag);
            }
        }

        public static void Fetch()
        {
            Fetch(HZShowOptions.DEFAULT_TAG);
        }

        public static void Fetch(string tag)
        {
            Notify(HeyzapAds.Fills ? "available" : "fetch_failed", tag ?? HZShowOptions.DEFAULT_TAG);
        }

        public static bool IsAvailable()
        {
            return HeyzapAds.Fills;
        }

        public static bool IsAvailable(string tag)
        {
            return HeyzapAds.Fills;
        }

        public static void Show()
        {
            ShowWithOptions(new HZIncentivizedShowOptions());
        }

        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            var tag = showOptions != null ? showOptions.Tag : HZShowOptions.DEFAULT_TAG;
            if (!HeyzapAds.Fills)
            {
                Notify("failed", tag);
                return;
            }
            UnityEngine.Debug.Log("Heyzap rewarded video shown: " + tag);
            Notify("show", tag);
            Notify("incentivized_result_complete", tag);
            Notify("hide", tag);
        }

        internal static void ResetState()
        {
            s_Listener = null;
        }
    }

    public partial class HZBannerAd
    {
        public delegate void BannerListener(string bannerState, string bannerTag);

        private static BannerListener s_Listener;
        private static bool s_Shown;

        public static void SetDisplayListener(BannerListener listener)
        {
            s_Listener = listener;
        }

        private static void Notify(string state, string tag)
        {
            if (s_Listener != null)
            {
                s_Listener(state, tag);
            }
        }

        /// <summary>True while a banner is on screen (only when ads fill).</summary>
        public static bool IsShown
        {
            get { return s_Shown; }
        }

        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            var options = showOptions ?? new HZBannerShowOptions();
            if (!HeyzapAds.Fills)
            {
                Notify("error", options.Tag);
                return;
            }
            s_Shown = true;
            UnityEngine.Debug.Log("Heyzap banner shown at " + options.Position + ": " + options.Tag);
            Notify("loaded", options.Tag);
        }

        public static bool GetCurrentBannerDimensions(out int width, out int height)
        {
            width = s_Shown ? 320 : 0;
            height = s_Shown ? 50 : 0;
            return s_Shown;
        }

        public static void Hide()
        {
            s_Shown = false;
        }

        public static void Destroy()
        {
            s_Shown = false;
        }

        internal static void ResetState()
        {
            s_Listener = null;
            s_Shown = false;
        }
    }
}
