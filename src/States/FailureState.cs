/*
 * Runs the loss screen for a level. It wires restart, back-to-map and, for skippable levels, a
 * skip button, then shows the lose description. It plays the clip mapped to gameSound and tries to
 * place a cross-promo icon on a canvas. The start parameter is kept so the handlers know which
 * level failed. An interstitial ad is not shown at once. StartState only schedules it, and
 * UpdateState fires it about one second later.
 */
using UnityEngine;

using Common.Managers.States;
using Common.Managers;
using Gameplay.Audio;

using Common.Managers.States.UI;
using Common.Managers.Audio;
using Common.Crosspromo;

namespace Gameplay.States {

    public class FailureState : UIConnectedState<FailureStateConnector> {

		public GameSound gameSound;

		public Sound onStartSoundConfig;

		private FailureStateStartParameter startParameter;

		public FailureState () {}
		
		public override void StartState (StartParameter parameter) {
			base.StartState (parameter);

			startParameter = parameter as FailureStateStartParameter;

			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onBackToMapButtonClicked = OnBackToMap;
			connector.onRestartButtonClicked = OnRestart;
            connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

            // The skip handler is only assigned when the levels manager reports the level as
            // skippable.
            bool shouldShowSkipButton = Manager.Get<LevelsManager> ().IsSkippable (startParameter.levelConfig.levelNo);
			if (!shouldShowSkipButton) {
				connector.skipGameObject.SetActive (false);
			} else {
				connector.skipGameObject.SetActive (true);
				connector.onSkipButtonClicked = OnSkip;
			}

			connector.SetNonRankingMode ();
			connector.SetAdditionalInfoText (startParameter.loseDescription);

            // The clip is looked up at runtime for gameSound and replaces whatever clip the Sound
            // held.
            onStartSoundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(gameSound);
            onStartSoundConfig.Play();

            if (Manager.Get<ModelManager>().HasToShowAdForState(this))
            {
                // Uses unscaled real time, so the delay still elapses if the time scale is zero.
                // For example, a start at 12.0 s schedules the ad for after 13.0 s.
                showAdOn = Time.realtimeSinceStartup + 1;
            }

			// FindObjectOfType returns the first active Canvas it finds, and the icon is placed on
			// that one.
			Manager.Get<CrosspromoManager>().TryToShowIconAt (Object.FindObjectOfType<Canvas> (), this, new Vector2 (1, 0.5f));
		}

		/// <summary>
		/// float.MaxValue means no ad is pending, since real time never exceeds it.
		/// </summary>
		float showAdOn = float.MaxValue;
		public override void UpdateState ()
		{
			base.UpdateState ();

			if (Time.realtimeSinceStartup > showAdOn) {

				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId (this), (Common.Managers.HeyzapManagerV2.InterstitialAdCallbackType b) => { });

				// Resetting to the sentinel makes the scheduled ad fire only once.
				showAdOn = float.MaxValue;
			}
		}

		/// <summary>
		/// Restart replaces this state with scene loading for the same level config.
		/// </summary>
		private void OnRestart () {
			StateMachineManager stateMachine = Manager.Get<StateMachineManager>();
			LoadSceneryStateStartParameter parameters = new LoadSceneryStateStartParameter ();
			parameters.levelConfig = startParameter.levelConfig;

			stateMachine.SetState <LoadSceneryState> (parameters);
		}

		/// <summary>
		/// Skip pushes the pre-rewarded-ad state, passing only the level number.
		/// </summary>
		private void OnSkip () {
			StateMachineManager stateMachine = Manager.Get<StateMachineManager> ();
			PreRewardedAdStateStartParameter parameters = new PreRewardedAdStateStartParameter ();
			parameters.levelNo = startParameter.levelConfig.levelNo;
			stateMachine.PushState <PreRewardedAdState> (parameters);
		}

		private void OnBackToMap () {
			Manager.Get<StateMachineManager>().SetState <ChooseLevelState> ();
		}

	}
}
