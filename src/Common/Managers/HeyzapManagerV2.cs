/*
 * Wraps the Heyzap SDK for interstitial, rewarded and banner ads. Init starts the SDK, registers
 * one listener per ad kind and fetches one interstitial and one rewarded ad. Each Show call stores
 * a single callback for its kind and replaces any earlier one. The listeners turn the SDK's state
 * strings into the enums below, log every state, and pass matching ones to the stored callback.
 */
using System;
using Heyzap;
using UnityEngine;

namespace Common.Managers
{
    public class HeyzapManagerV2 : Manager
    {
        public enum InterstitialAdCallbackType
        {
            SHOWN, DISMISSED, FAILED, CLICKED
        }

        public enum RewardedAdCallbackType
        {
            FAILED, VIDEO_WATCHED_TILL_END, VIDEO_NOT_WATCHED_TILL_END
        }

        public enum BannerAdCallbackType
        {
            LOADED, ERROR, CLICKED
        }

        public string publisherId;

        private Action<InterstitialAdCallbackType> interstitialCallback;
        private Action<RewardedAdCallbackType> rewardedCallback;
        private Action<BannerAdCallbackType> bannerCallback;

        public override void Init()
        {
            // The listeners are registered right after start and before the first fetches. Banners
            // are not fetched here.
            HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
            HZInterstitialAd.SetDisplayListener(OnInterstitialAdState);
            HZIncentivizedAd.SetDisplayListener(OnRewardedAdState);
            HZBannerAd.SetDisplayListener(OnBannerAdState);
            HZInterstitialAd.Fetch();
            HZIncentivizedAd.Fetch();
        }

        /// <summary>
        /// Replaces any interstitial callback that has not yet received its final event, so that
        /// callback will never hear from its own ad.
        /// </summary>
        public void ShowInterstitialAd(string tag, Action<InterstitialAdCallbackType> callback)
        {
            interstitialCallback = callback;
            HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = tag });
        }

        public void ShowRewardedAd(string tag, Action<RewardedAdCallbackType> callback)
        {
            rewardedCallback = callback;
            HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions { Tag = tag });
        }

        /// <summary>
        /// The banner callback is kept until HideBanner and receives every loaded, error and click
        /// event.
        /// </summary>
        public void ShowBanner(Action<BannerAdCallbackType> callback, string position)
        {
            bannerCallback = callback;
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Position = position });
        }

        public void HideBanner()
        {
            // The callback is cleared before the banner is hidden, so later banner events are only
            // logged.
            bannerCallback = null;
            HZBannerAd.Hide();
        }

        public bool AreAnyAdsAvaible()
        {
            // Banners are not counted here.
            return HZInterstitialAd.IsAvailable() || HZIncentivizedAd.IsAvailable();
        }

        /// <summary>
        /// "show" and "click" leave the callback in place; "hide" and "failed" are final and clear
        /// it. "hide" also fetches the next interstitial. Any other state is only logged.
        /// </summary>
        private void OnInterstitialAdState(string adState, string adTag)
        {
            Debug.Log("Heyzap interstitial " + adTag + ": " + adState);
            switch (adState)
            {
                case "show":
                    CallInterstitialCallback(InterstitialAdCallbackType.SHOWN, false);
                    break;
                case "click":
                    CallInterstitialCallback(InterstitialAdCallbackType.CLICKED, false);
                    break;
                case "hide":
                    CallInterstitialCallback(InterstitialAdCallbackType.DISMISSED, true);
                    HZInterstitialAd.Fetch();
                    break;
                case "failed":
                    CallInterstitialCallback(InterstitialAdCallbackType.FAILED, true);
                    break;
            }
        }

        /// <summary>
        /// Every result state is final and clears the callback, so a rewarded callback hears at
        /// most one result. "hide" only fetches the next video and calls nothing.
        /// </summary>
        private void OnRewardedAdState(string adState, string adTag)
        {
            Debug.Log("Heyzap rewarded video " + adTag + ": " + adState);
            switch (adState)
            {
                case "incentivized_result_complete":
                    CallRewardedCallback(RewardedAdCallbackType.VIDEO_WATCHED_TILL_END);
                    break;
                case "incentivized_result_incomplete":
                    CallRewardedCallback(RewardedAdCallbackType.VIDEO_NOT_WATCHED_TILL_END);
                    break;
                case "failed":
                    CallRewardedCallback(RewardedAdCallbackType.FAILED);
                    break;
                case "hide":
                    HZIncentivizedAd.Fetch();
                    break;
            }
        }

        private void OnBannerAdState(string bannerState, string bannerTag)
        {
            Debug.Log("Heyzap banner " + bannerTag + ": " + bannerState);
            if (bannerCallback == null)
            {
                return;
            }

            switch (bannerState)
            {
                case "loaded":
                    bannerCallback(BannerAdCallbackType.LOADED);
                    break;
                case "error":
                    bannerCallback(BannerAdCallbackType.ERROR);
                    break;
                case "click":
                    bannerCallback(BannerAdCallbackType.CLICKED);
                    break;
            }
        }

        /// <summary>
        /// The callback is copied before the field is cleared, so a callback that starts a new ad
        /// keeps the new callback. For example, calling ShowInterstitialAd inside a DISMISSED
        /// handler stores a new callback that the clearing here no longer touches.
        /// </summary>
        private void CallInterstitialCallback(InterstitialAdCallbackType type, bool last)
        {
            Action<InterstitialAdCallbackType> callback = interstitialCallback;
            if (last)
            {
                interstitialCallback = null;
            }
            if (callback != null)
            {
                callback(type);
            }
        }

        private void CallRewardedCallback(RewardedAdCallbackType type)
        {
            Action<RewardedAdCallbackType> callback = rewardedCallback;
            rewardedCallback = null;
            if (callback != null)
            {
                callback(type);
            }
        }
    }
}
