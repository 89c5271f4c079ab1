/*
 * Shows the level list and plays the start sound, starting the music only if it is not already
 * playing. It may also show an interstitial ad when the model manager asks for one. The screen's
 * buttons are wired to handlers here. Picking a level leads either straight to scene loading or to
 * a level-start screen, depending on whether rankings are enabled for that level number.
 */
using UnityEngine;
using Common.Managers.States;
using Common.Managers;
using Gameplay.Audio;
using System.Collections.Generic;
using Common.Managers.States.UI;
using Common.Managers.Audio;

namespace Gameplay.States {

    public class ChooseLevelState : UIConnectedState<ChooseLevelStateConnector> {

		private List<LevelConfig> levelConfigs;

		public Sound onStartSoundConfig;

		public ChooseLevelState () {}
		
		public override void StartState (StartParameter startParameter) {
			base.StartState (startParameter);

			// Builds a new list from the levels manager's levels, so the list held and filled here
			// is not the manager's own list object.
			levelConfigs = new List<LevelConfig> (Manager.Get<LevelsManager> ().levels);
			connector.FillWithLevels (levelConfigs);
			connector.onLevelClicked = OnLevel;
			connector.onReturnButtonClicked = OnReturn;
			// These buttons are bound straight to the mixer manager's mute toggle and Unity's
			// achievements UI, with no handler in this class.
			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			onStartSoundConfig.Play ();

			// Checking first means that coming back to this screen does not restart a track that
			// is already playing.
			if (!Manager.Get<MusicManager> ().IsPlaying ()) {
				Manager.Get<MusicManager> ().Play ();
			}

			if (Manager.Get<ModelManager>().HasToShowAdForState (this)) {
				// The ad result is ignored by the empty callback.
				Manager.Get<HeyzapManagerV2> ().ShowInterstitialAd (AdsContext.StateToStringId (this), (Common.Managers.HeyzapManagerV2.InterstitialAdCallbackType b) => { });
			}
		}

		private void OnLevel (LevelConfig levelConfig) {
			// Levels without rankings skip the rules page: the current state is replaced by scene
			// loading. Ranked levels push StartLevelState with the same config.
			bool hasToSkipRulesPage = !RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo);
			if (hasToSkipRulesPage) {
				LoadSceneryStateStartParameter loadParameters = new LoadSceneryStateStartParameter ();
				loadParameters.levelConfig = levelConfig;
				Manager.Get<StateMachineManager>().SetState <LoadSceneryState> (loadParameters);
			} else {
				StartLevelStateStartParameter parameters = new StartLevelStateStartParameter ();
				parameters.levelConfig = levelConfig;
				Manager.Get<StateMachineManager>().PushState <StartLevelState> (parameters);
			}
		}

		private void OnReturn () {
			Manager.Get<StateMachineManager>().SetState <TitleState> ();
		}

	}

}
