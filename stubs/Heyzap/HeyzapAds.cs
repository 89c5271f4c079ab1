// Stand-in for the Heyzap ads SDK's Heyzap.HeyzapAds and show options (start, test suite; no ad fills).
// The stand-in's only additions are SetTestFill, for tests: it makes every ad fill, and HZFullscreenAd<T> in HZAds.cs,
// the base the interstitial and rewarded ads share.
using System;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        internal static bool Fills { get; private set; }

        public static void Start(string publisher_id, int options)
        {
            UnityEngine.Debug.Log("Heyzap started for publisher " + publisher_id + " with options " + options);
        }

        public static void SetTestFill(bool fill)
        {
            Fills = fill;
        }

        public static void ShowMediationTestSuite()
        {
            Console.WriteLine("[heyzap] mediation test suite");
        }

        internal static void ResetState()
        {
            Fills = false;
            HZInterstitialAd.s_Listener = null;
            HZIncentivizedAd.s_Listener = null;
            HZBannerAd.s_Listener = null;
        }
    }

    public class HZShowOptions
    {
        public const string DEFAULT_TAG = "default";

        private string tag = DEFAULT_TAG;

        public string Tag
        {
            get { return tag; }
            set { tag = value ?? DEFAULT_TAG; }
        }
    }

    public class HZIncentivizedShowOptions : HZShowOptions
    {
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        private string position = POSITION_BOTTOM;
        private string tag = HZShowOptions.DEFAULT_TAG;

        public string Position
        {
            get { return position; }
            set { position = value ?? POSITION_BOTTOM; }
        }

        public string Tag
        {
            get { return tag; }
        }
    }
}
