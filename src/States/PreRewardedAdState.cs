/*
 * Screen offering to skip a level in exchange for a rewarded video. StartState binds the
 * connector's buttons, plays a sound and may show an interstitial ad. Pressing OK shows a waiting
 * overlay and requests the video. The overlay is hidden either by a failed callback or by Update
 * once a five-second real-time deadline passes. A fully watched video marks the level skipped and
 * loads the next one.
 */
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States.UI;
using Common.Managers.States;
using Gameplay.Audio;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Gameplay.States
{
    public class PreRewardedAdStateStartParameter : StartParameter
    {
        public int levelNo;
    }

    public class PreRewardedAdState : UIConnectedState<PreRewardedAdStateConnector>
    {
        /// <summary>
        /// Measured against Time.realtimeSinceStartup, so it keeps running while the game's time
        /// scale is zero.
        /// </summary>
        private const           float           CALLBACK_TIME_OUT = 5.0f; // seconds
        public                   Sound           onStartSoundConfig;
        /// <summary>
        /// True only between the OK press and the callback or timeout; Update and the failure
        /// branch check it.
        /// </summary>
        private                  bool            waitingForAdCallback;
        private                  float           callbackTimeoutTime;
        private                  PreRewardedAdStateStartParameter startParameter;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            startParameter = (PreRewardedAdStateStartParameter)parameter;

            connector.onOKButtonClicked = OnOK;
            connector.onReturnButtonClicked = OnReturn;
            connector.onSoundOnOffButtonClicked = Common.Managers.Manager.Get<MixersManager>().SwapMainMute;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
            onStartSoundConfig.Play();

            if (Common.Managers.Manager.Get<ModelManager>().HasToShowAdForState(this))
            {
                Common.Managers.Manager
                              .Get<Common.Managers.HeyzapManagerV2>().ShowInterstitialAd(
                                   AdsContext.StateToStringId(this), (b) => { });
            }

            // Reset on each start so a wait left over from a previous visit cannot trigger the
            // timeout.
            waitingForAdCallback = false;
        }

        private void OnOK()
        {
            var levelNo = startParameter.levelNo;
            // For level 7 the context is "level-7".
            var context = "level-" + levelNo;

            // The level is skipped only once the video is watched till its end.
            ShowOverlayAndStartWaiting();
            // The waiting flag is set before the request, so a callback arriving immediately still
            // finds it and can hide the overlay.
            Common.Managers.Manager
                          .Get<Common.Managers.HeyzapManagerV2>().ShowRewardedAd(context,
                               (result) => RewardedAdCallback(result == Common.Managers.HeyzapManagerV2.RewardedAdCallbackType.VIDEO_WATCHED_TILL_END));
        }

        private void ShowOverlayAndStartWaiting()
        {
            connector.waitingOverlayGameObject.SetActive(true);

            waitingForAdCallback = true;
            callbackTimeoutTime = Time.realtimeSinceStartup + CALLBACK_TIME_OUT;
        }

        private void HideOverlayAndEndWaiting()
        {
            connector.waitingOverlayGameObject.SetActive(false);
            waitingForAdCallback = false;
            connector.gameObject.SetActive(true);
        }

        private void Update()
        {
            if (waitingForAdCallback)
            {
                // With a request at t=10 s, the overlay is removed on the first frame after t=15
                // s, even if no callback ever arrives.
                if (Time.realtimeSinceStartup > callbackTimeoutTime)
                    HideOverlayAndEndWaiting();
            }
        }

        private void RewardedAdCallback(bool ok)
        {
            // A late callback that arrives after the player has left this screen is ignored.
            if (Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().IsCurrentStateA<PreRewardedAdState>())
            {
                if (ok)
                {
                    Common.Managers.Manager.Get<Common.Managers.StatsManager>().RewardedAdShown();
                    Common.Managers.Manager.Get<LevelsManager>().SkipLevel(startParameter.levelNo);
                    GoToLastLevel();
                }
                else if (waitingForAdCallback)
                    HideOverlayAndEndWaiting();
            }
        }

        private void GoToLastLevel()
        {
            var nextLevel = startParameter.levelNo+1;
            // Unwinds the stack down to the gameplay state before replacing it; for example,
            // skipping level 7 loads the config of level 8.
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopStatesUntil<GameplayState>();

            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadSceneryState>(
                 new LoadSceneryStateStartParameter
                 {
                      levelConfig = Common.Managers.Manager.Get<LevelsManager>().GetConfigWithNo(nextLevel)
                 }
            );
        }

        private void OnReturn()
        {
            // Return just pops this state; no reward is granted.
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
        }

        public override void FinishState()
        {
            base.FinishState();
            waitingForAdCallback = false;
        }
    }
}
