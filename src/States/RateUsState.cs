/*
 * Rate-us prompt. StartState stores the caller's completion callback, binds the apply, return and
 * sound buttons, and may show an interstitial ad. A low rating hands the callback on to a feedback
 * screen, while a high rating opens the store page and finishes here.
 */
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States.UI;
using Common.Managers.States;
using Gameplay.Audio;
using UnityEngine;

namespace Gameplay.States
{
    public class RateUsStateStartParameter : StartParameter
    {
        public delegate void OnDone();

        /// <summary>
        /// This state invokes it without a null check, so callers must set it.
        /// </summary>
        public OnDone onDone;
    }

    [ExecuteInEditMode]
    public class RateUsState : UIConnectedState<RateUsStateConnector>
    {
        public                   Sound                onStartSoundConfig;
        public                   string               bundleIdentifier;
        private                  RateUsStateStartParameter.OnDone onDone;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            onDone = ((RateUsStateStartParameter)parameter).onDone;

            connector.onApplyButtonClicked = OnApply;
            connector.onReturnButtonClicked = OnReturn;
            connector.onSoundOnOffButtonClicked = Common.Managers.Manager.Get<MixersManager>().SwapMainMute;
            onStartSoundConfig.Play();

            if (Common.Managers.Manager.Get<ModelManager>().HasToShowAdForState(this))
            {
                Common.Managers.Manager
                              .Get<Common.Managers.HeyzapManagerV2>().ShowInterstitialAd(
                                   AdsContext.StateToStringId(this), (b) => { });
            }
        }

        private void OnApply(int starNo)
        {
            // Ratings below 4, such as 3, push the feedback state, which receives onDone; ratings
            // of 4 and above take the store path.
            if (starNo < 4)
            {
                Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PushState<FeedbackState>(
                     new FeedbackStateStartParameter
                     {
                          onDone = onDone
                     }
                );
            }
            else
            {
                // The store link is built from the configured bundle identifier; the rating is
                // then recorded, this state is popped, and onDone runs last.
                Application.OpenURL("market://details?id=" + bundleIdentifier);
                Common.Managers.Manager.Get<ModelManager>().RatedAlready();
                Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
                onDone();
            }
        }

        private void OnReturn()
        { 
            // Return only runs onDone and does not pop this state itself.
            onDone();
        }
    }
}
