/*
 * Contract for one ad source in a waterfall: every show call reports failure through its callback,
 * and a rewarded ad also reports whether it was watched to the end.
 */
namespace Common.Waterfall
{
    public delegate void OnShowAdFailed();

    public delegate void OnShowRewardedAdCompleted(bool watchedTillEnd);

    public interface IAdWaterfallStep
    {
        void ShowInterstitialAd(string adTag, OnShowAdFailed onShowAdFailed);

        void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted, OnShowAdFailed onShowAdFailed);

        void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed);

        void HideBanner();
    }
}
