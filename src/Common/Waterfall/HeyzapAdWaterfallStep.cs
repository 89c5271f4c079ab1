/*
 * Adapts HeyzapManagerV2 to the ad waterfall step interface, translating each of its callback
 * types into the step's failure and completion delegates. The manager is looked up on every use,
 * and in SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED mode rewarded requests are served as
 * interstitials.
 */
using UnityEngine;
using Common.Managers;

namespace Common.Waterfall
{
    public class HeyzapAdWaterfallStep : IAdWaterfallStep
    {
        public enum Mode
        {
            DEFAULT, SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED
        }

        private Mode mode;

        public HeyzapAdWaterfallStep(Mode mode = Mode.DEFAULT)
        {
            this.mode = mode;
        }

        /// <summary>
        /// Resolves the manager through Manager.Get on each access rather than holding a reference.
        /// </summary>
        private HeyzapManagerV2 heyzapManager
        {
            get
            {
                return Manager.Get<HeyzapManagerV2>();
            }
        }

        /// <summary>
        /// Only a FAILED callback is forwarded; every other interstitial callback is ignored, so
        /// success gets no notification here.
        /// </summary>
        public void ShowInterstitialAd(string adTag, OnShowAdFailed onShowAdFailed)
        {
            heyzapManager.ShowInterstitialAd(adTag, (HeyzapManagerV2.InterstitialAdCallbackType callback) =>
            {
                if (callback == HeyzapManagerV2.InterstitialAdCallbackType.FAILED)
                {
                    onShowAdFailed();
                }
            });
        }

        public void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted, OnShowAdFailed onShowAdFailed)
        {
            if (mode == Mode.SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED)
            {
                // Dismissing the interstitial counts as a fully watched reward (true), while
                // FAILED reports failure; other callbacks are ignored.
                heyzapManager.ShowInterstitialAd(adTag, (HeyzapManagerV2.InterstitialAdCallbackType callback) =>
                {
                    if (callback == HeyzapManagerV2.InterstitialAdCallbackType.DISMISSED)
                    {
                        onShowRewardedAdCompleted(true);
                    } else if (callback == HeyzapManagerV2.InterstitialAdCallbackType.FAILED)
                    {
                        onShowAdFailed();
                    }
                });
            } else
            {
                // Maps a video watched to the end to true and an early exit to false, so callers
                // can tell whether to grant the reward; FAILED goes to onShowAdFailed.
                heyzapManager.ShowRewardedAd(adTag, (HeyzapManagerV2.RewardedAdCallbackType callback) =>
                {
                    if (callback == HeyzapManagerV2.RewardedAdCallbackType.FAILED)
                    {
                        onShowAdFailed();
                    }
                    else if (callback == HeyzapManagerV2.RewardedAdCallbackType.VIDEO_WATCHED_TILL_END)
                    {
                        onShowRewardedAdCompleted(true);
                    }
                    else if (callback == HeyzapManagerV2.RewardedAdCallbackType.VIDEO_NOT_WATCHED_TILL_END)
                    {
                        onShowRewardedAdCompleted(false);
                    }
                });
            }
        }

        public void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed)
        {
            // Always shows the banner at "top"; on ERROR it reports the failure and then hides the
            // banner.
            heyzapManager.ShowBanner((HeyzapManagerV2.BannerAdCallbackType callback) => {
                if (callback == HeyzapManagerV2.BannerAdCallbackType.ERROR)
                {
                    onShowAdFailed();
                    HideBanner();
                }
            }, "top");
        }

        public void HideBanner()
        {
            heyzapManager.HideBanner();
        }
    }
}
