// Stand-in for the Heyzap ads SDK's Heyzap.HeyzapAds (start, test suite; no ad ever fills).
// HeyzapAds.SetTestFill is the stand-in's only addition and is for tests only: it makes every ad fill.
using System;

namespace Heyzap
{
    public partial class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1 << 0;
        public const int FLAG_INSTALL_TRACKING_ONLY = 1 << 1;
        public const int FLAG_AMAZON = 1 << 2;
        public const int FLAG_DISABLE_MEDIATION = 1 << 3;
        public const int FLAG_CHILD_DIRECTED_ADS = 1 << 4;

        public delegate void NetworkCallbackListener(string network, string callback);

        private static bool s_Started;
        private static bool s_TestFill;

        internal static bool Fills
        {
            get { return s_TestFill; }
        }

        public static void Start(string publisher_id, int options)
        {
            s_Started = true;
            UnityEngine.Debug.Log("Heyzap started for publisher " + publisher_id + " with options " + options);
        }

        public static bool IsStarted
        {
            get { return s_Started; }
        }

        /// <summary>For tests only: when fill is true every ad request fills (shows and closes at once).</summary>
        public static void SetTestFill(bool fill)
        {
            s_TestFill = fill;
        }

        public static void ShowMediationTestSuite()
        {
            Console.WriteLine("[heyzap] mediation test suite");
        }

        public static bool OnBackPressed()
        {
            return false;
        }

        public static bool IsNetworkInitialized(string network)
        {
            return false;
        }

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
        {
        }

        public static string GetRemoteData()
        {
            return "{}";
        }

        public static void ShowDebugLogs()
        {
        }

        public static void HideDebugLogs()
        {
        }

        internal static void ResetState()
        {
            s_Started = false;
            s_TestFill = false;
            HZInterstitialAd.ResetState();
            HZIncentivizedAd.ResetState();
            HZBannerAd.ResetState();
        }
    }

    public partial class HZShowOptions
    {
        public const string DEFAULT_TAG = "default";

        private string tag = DEFAULT_TAG;

        public string Tag
        {
            get { return tag; }
            set { tag = value ?? DEFAULT_TAG; }
        }
    }

    public partial class HZIncentivizedShowOptions : HZShowOptions
    {
        public string IncentivizedInfo { get; set; }
    }

    public partial class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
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
            set { tag = value ?? HZShowOptions.DEFAULT_TAG; }
        }
    }
}
