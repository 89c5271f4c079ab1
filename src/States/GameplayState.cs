/*
 * Runs one level. StartState reads the level config and scenery from its start parameter, connects
 * the player's input to this state's on-screen analog stick, sets up rules, movements, spawners
 * and weapon audio, and pushes a tutorial or rules screen on top. Each frame UpdateState sends
 * rule values to the HUD and checks the win and lose rules. Once either holds, it hides the weapon
 * and starts a delayed coroutine. That coroutine ends in Success or Failure, which record the
 * result and replace this state. Freeze, unfreeze and finish stop or resume time and weapon audio,
 * and finishing clears every manager that was set up here.
 */
namespace Gameplay.States
{
	using Common.Managers;
	using Common.Managers.States;
	using Common.Managers.States.UI;
	using Gameplay.Audio;
	using Gameplay.Enemies;
	using Gameplay.Enemies.Movements;
	using Gameplay.Player;
	using Gameplay.Rules;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class GameplayState : UIConnectedState<GameplayStateConnector>
	{
		private LevelConfig levelConfig;
		private Player player;
		private LevelsManager levelsManager;
		private RulesManager rulesManager;
		private MovementsManager movementsManager;
		private EnemiesSpawnersManager spawnersManager;
		private MixersManager mixersManager;
		private AchievementsManager achievementsManager;
		/// <summary>
		/// Set once a win or loss is detected, so UpdateState starts only one ending coroutine; the
		/// coroutines reset it after switching state.
		/// </summary>
		private bool waitingToFinish;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			// The cast expects a GameplayStateStartParameter; with any other type
			// gameplayStartParameter is null and the next line throws.
			GameplayStateStartParameter gameplayStartParameter = parameter as GameplayStateStartParameter;
			levelConfig = gameplayStartParameter.levelConfig;
			Scenery scenery = gameplayStartParameter.scenery;

			player = MonoBehaviourSingleton<Player>.get;
			// Both input fields come from the same analog stick object on this state's UI.
			player.GetComponent<PlayerInput>().analogStick = connector.analogStickGameObject.GetComponent<GameUI.SimpleRepeatButton>();
			player.GetComponent<PlayerInput>().analog = connector.analogStickGameObject.GetComponent<AnalogController>();
			levelsManager = Manager.Get<LevelsManager>();
			rulesManager = Manager.Get<RulesManager>();
			movementsManager = Manager.Get<MovementsManager>();
			spawnersManager = Manager.Get<EnemiesSpawnersManager>();
			mixersManager = Manager.Get<MixersManager>();
			achievementsManager = Manager.Get<AchievementsManager>();

			// The spawn transform is looked up by level number in the scenery handed over by the
			// loading state.
			Transform playerPosition = scenery.GetPlayerPositionTransformForLevelNo(levelConfig.levelNo);
			player.ActivateWith(playerPosition, levelConfig.wind);
			movementsManager.InitializeWith(player.transform);
			rulesManager.InitializeWithRules(levelConfig.GetWinRules(), levelConfig.GetLoseRules());
			// Sends the starting rule values to the HUD before the first frame; UpdateState
			// repeats this every frame.
			rulesManager.ApplyRulesToGameplayConnector(connector);
			connector.SetWind(levelConfig.wind);
			mixersManager.UnmuteWeapon();

			foreach (EnemiesSpawnConfiguration spawnConfiguration in levelConfig.enemies)
			{
				// Each spawn configuration is validated before it is given to the spawner manager.
				spawnConfiguration.AssertProperlyConfigurated();
				spawnersManager.AddSpawnConfiguration(spawnConfiguration);
			}

			connector.onPauseButtonClicked = OnPause;

			// The tutorial or rules screen is pushed on top rather than set, so this state stays
			// set up beneath it.
			if (levelConfig.showsTutorial)
			{
				Manager.Get<StateMachineManager>().PushState<TutorialState>(null);
			}
			else
			{
				Manager.Get<StateMachineManager>().PushState<DisplayRulesState>(new DisplayRulesStateStartParameter() { levelConfig = levelConfig });
			}

			achievementsManager.NotifyNewSession();
			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (t) => {});
			}
		}

		private void OnPause()
		{
			Manager.Get<StateMachineManager>().PushState<PauseState>(new PauseStateStartParameter() { levelConfig = levelConfig });
		}

		public override void UpdateState()
		{
			base.UpdateState();

			rulesManager.ApplyRulesToGameplayConnector(connector);
			
			// Win rules are checked before lose rules, so if both hold on the same frame the level
			// counts as a success.
			if (!waitingToFinish)
			{
				if (rulesManager.CheckWinRules())
				{
					StartCoroutine(SuccessCoroutine());
					player.HideWeapon();
					waitingToFinish = true;
				}
				else if (rulesManager.CheckLoseRules())
				{
					StartCoroutine(FailureCoroutine());
					player.HideWeapon();
					waitingToFinish = true;
				}
			}
		}

		private IEnumerator SuccessCoroutine()
		{
			yield return new WaitForSeconds(MonoBehaviourSingleton<GlobalConfig>.get.beforeSuccessWaitDuration);
			Success();
			waitingToFinish = false;
		}

		private IEnumerator FailureCoroutine()
		{
			waitingToFinish = true;
			yield return new WaitForSeconds(MonoBehaviourSingleton<GlobalConfig>.get.beforeFailureWaitDuration);
			
			// After the failure delay the win rules are checked again, so a win reached during the
			// wait still ends in Success.
			if (rulesManager.CheckWinRules())
			{
				Success();
			}
			else
			{
				Failure();
			}

			waitingToFinish = false;
		}

		private void Success()
		{
			achievementsManager.NotifyLevelFinished(levelConfig.levelNo, true);
			levelsManager.FinishedLevel(levelConfig, rulesManager.stats);
			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			// rankingPlay is true when the level's rules include score rules.
			stateMachineManager.SetState<SuccessState>(new SuccessStateStartParameter() { levelConfig = levelConfig, stats = rulesManager.stats, rankingPlay = rulesManager.HasScoreRules() });
		}

		private void Failure()
		{
			achievementsManager.NotifyLevelFinished(levelConfig.levelNo, false);
			levelsManager.FailedLevel(levelConfig);
			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			stateMachineManager.SetState<FailureState>(new FailureStateStartParameter() { levelConfig = levelConfig, stats = rulesManager.stats, rankingPlay = rulesManager.HasScoreRules(), loseDescription = rulesManager.GetLoseDescription() });
		}

		public override void FreezeState()
		{
			base.FreezeState();
			mixersManager.MuteWeapon();
			// A time scale of 0 halts scaled time, including the WaitForSeconds delays, until
			// UnfreezeState sets it again.
			Time.timeScale = 0;
		}

		public override void UnfreezeState()
		{
			// Time resumes at a scale of 1.1 rather than 1, and weapon audio is restored before
			// the base call.
			Time.timeScale = 1.1f;
			mixersManager.UnmuteWeapon();
			base.UnfreezeState();
		}

		public override void FinishState()
		{
			// Time and weapon audio stop first, then spawners, movements, rules and shooting are
			// cleared and the player is deactivated before the base teardown.
			Time.timeScale = 0;
			mixersManager.MuteWeapon();
			spawnersManager.Clear();
			movementsManager.Clear();
			rulesManager.Clear();
			player.Deactivate();
			Manager.Get<Gameplay.Player.ShootingManager>().Clear();
			base.FinishState();
		}
	}
}
