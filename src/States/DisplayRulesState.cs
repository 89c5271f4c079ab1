/*
 * Shows the win and lose rules for the level passed in the start parameter, plus whether it has
 * wind. The start button pops this state, handing control back to the state beneath it on the
 * stack.
 */
using UnityEngine;
using Common.Managers.States;
using Common.Managers;
using Gameplay.Audio;
using Common.Managers.States.UI;
using Common.Managers.Audio;

namespace Gameplay.States {
    public class DisplayRulesState : UIConnectedState<DisplayRulesStateConnector> {

		public Sound onStartSoundConfig;

		public DisplayRulesState () {}
		
		public override void StartState (StartParameter parameter) {
			base.StartState (parameter);

			connector.onStartButtonClicked = OnStart;
			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			// The parameter must be a DisplayRulesStateStartParameter. Any other type yields null
			// here, and the next lines would throw.
			DisplayRulesStateStartParameter castedParam = parameter as DisplayRulesStateStartParameter;

			connector.SetLevel (castedParam.levelConfig.levelNo);
			// The third argument is true for any nonzero wind value.
			connector.FillWithRules (castedParam.levelConfig.GetWinRules(), castedParam.levelConfig.GetLoseRules(), castedParam.levelConfig.wind != 0);

			onStartSoundConfig.Play ();

            if (Manager.Get<ModelManager>().HasToShowAdForState(this))
            {
                Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (Common.Managers.HeyzapManagerV2.InterstitialAdCallbackType b) => { });
            }
        }

		private void OnStart () {
			Manager.Get<StateMachineManager> ().PopState ();
		}

	}

}
