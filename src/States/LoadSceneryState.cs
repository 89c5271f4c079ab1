/*
 * Loads a level's scene and waits for its Scenery before gameplay starts. StartState stops the
 * music and records the Scenery already present. OnGUI starts the scene load once a short
 * real-time delay has passed. UpdateState keeps searching until it finds a Scenery that is not the
 * old one, then replaces itself with GameplayState and passes that scenery along.
 */
namespace Gameplay.States
{
	using Common.Managers;
	using Common.Managers.States;
	using Common.Managers.States.UI;
	using Gameplay.Audio;
	using UnityEngine.SceneManagement;

	public class LoadSceneryState : UIConnectedState<LoadSceneryStateConnector>
	{
		private LevelConfig levelConfig;
		private Scenery lastScenery;
		private Scenery scenery;
		private float loadIn;
		private bool waitingToLoad;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			LoadSceneryStateStartParameter pars = parameter as LoadSceneryStateStartParameter;
			levelConfig = pars.levelConfig;
			lastScenery = FindObjectOfType(typeof(Scenery)) as Scenery;
			Manager.Get<MusicManager>().Stop();
			// Real time is used, so the delay still runs when timeScale is 0.
			loadIn = UnityEngine.Time.realtimeSinceStartup + 0.01f;
			waitingToLoad = true;

			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (t) => {});
			}
		}

		private void OnGUI()
		{
			if (UnityEngine.Time.realtimeSinceStartup > loadIn && waitingToLoad)
			{
				Load();
				// Clearing the flag makes the load happen once, even though OnGUI can run several
				// times per frame.
				waitingToLoad = false;
			}
		}

		private void Load()
		{
			Manager.Get<LevelsManager>().lastPlayedLevelNo = levelConfig.levelNo;
			SceneManager.LoadScene(levelConfig.sceneName);
		}

		public override void UpdateState()
		{
			if (scenery == null || scenery == lastScenery)
			{
				scenery = FindObjectOfType(typeof(Scenery)) as Scenery;
			}
			else
			{
				Manager.Get<StateMachineManager>().SetState<GameplayState>(new GameplayStateStartParameter() { levelConfig = levelConfig, scenery = scenery });
				scenery = null;
			}
		}
	}
}
