/*
 * Pause menu pushed over gameplay. It plays a start sound, binds the menu buttons and may show an
 * ad. Return only pops this state. Restart and quit pop it first, then set either a reload of the
 * same level or the level list.
 */
namespace Gameplay.States
{
	using Common.Managers;
	using Common.Managers.Audio;
	using Common.Managers.States;
	using Common.Managers.States.UI;
	using Gameplay.Audio;
	using UnityEngine;
	using UnityEngine.SceneManagement;

	public class PauseState : UIConnectedState<PauseStateConnector>
	{
		public Sound onStartSoundConfig;

		private LevelConfig levelConfig;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			levelConfig = (parameter as PauseStateStartParameter).levelConfig;
			connector.onQuitButtonClicked = OnQuit;
			connector.onRestartButtonClicked = OnRestart;
			connector.onReturnButtonClicked = OnReturn;
			// The sound and achievements buttons call the mixer and Unity's Social API directly
			// and stay in the pause menu.
			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			onStartSoundConfig.Play(null);

			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (t) => {});
			}
		}

		private void OnRestart()
		{
			// The pause is popped off the stack before the level reload is set.
			Manager.Get<StateMachineManager>().PopState();
			Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(new LoadSceneryStateStartParameter() { levelConfig = levelConfig });
		}

		private void OnQuit()
		{
			Manager.Get<StateMachineManager>().PopState();
			Manager.Get<StateMachineManager>().SetState<ChooseLevelState>(null);
		}

		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
