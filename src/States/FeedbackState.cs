/*
 * Runs a feedback form. The done callback comes from the start parameter and has the rate-us
 * delegate type. Sending forwards the text, marks the app as rated, pops two states and then calls
 * back. Return pops only this state.
 */
using UnityEngine;
using Common.Managers.States;
using Common.Managers;
using Gameplay.Audio;
using Common.Managers.States.UI;
using Common.Managers.Audio;

namespace Gameplay.States
{
    public class FeedbackState : UIConnectedState<FeedbackStateConnector>
    {

        public Sound onStartSoundConfig;

        private RateUsStateStartParameter.OnDone onDone;

        public FeedbackState()
        { }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // A parameter of another type gives null here and throws. onDone is stored for OnSend.
            onDone = (parameter as FeedbackStateStartParameter).onDone;

            connector.onSendButtonClicked = OnSend;
            connector.onReturnButtonClicked = OnReturn;
            connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;

			onStartSoundConfig.Play();

            if (Manager.Get<ModelManager>().HasToShowAdForState(this)) {
                Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (Common.Managers.HeyzapManagerV2.InterstitialAdCallbackType b) => { });
            }
        }

        private void OnSend(string feedback)
        {
            Manager.Get<FeedbackManager>().SendFeedback(feedback);

            Manager.Get<ModelManager>().RatedAlready();

            // Two pops remove this state and the state beneath it on the stack.
            Manager.Get<StateMachineManager>().PopState();
            Manager.Get<StateMachineManager>().PopState();

            // The callback runs after both pops. It must be non-null, since it is invoked without
            // a check.
            onDone();
        }

        private void OnReturn()
        {
            Manager.Get<StateMachineManager>().PopState();
        }

    }
}
