/*
 * Runs the level-complete screen. StartState wires the buttons and switches between ranking and
 * non-ranking layouts. It plays a clip looked up for gameSound and may schedule an interstitial
 * ad. UpdateState shows that ad once its realtime deadline has passed. The navigation handlers
 * lead to the next level, to a restart, to the map or to the ranking board. Advancing may first
 * push a rate-us prompt.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Common.Managers.States.UI;
using Common.Managers.SocialPlatforms;
using Gameplay.Audio;
using Gameplay.Rules;

namespace Gameplay.States {
  public class SuccessStateStartParameter : StartParameter {
    public LevelConfig levelConfig;
    public Stats stats;
    public bool rankingPlay;
  }

  public class SuccessState : UIConnectedState<SuccessStateConnector> {
    public GameSound gameSound;
    public Sound onStartSoundConfig;

    private SuccessStateStartParameter startParameter;
    /// <summary>
    /// float.MaxValue marks that no ad is pending. No realtime value exceeds it, so UpdateState's
    /// check stays false.
    /// </summary>
    private float showAdOn = float.MaxValue;

    #region States implementation
    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);
      // StartState must get a SuccessStateStartParameter, because every handler later reads
      // levelConfig through this field.
      startParameter = parameter as SuccessStateStartParameter;
      connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
      connector.onRankingButtonClicked = OnRanking;
      connector.onNextLevelButtonClicked = OnNextLevel;
      connector.onRestartButtonClicked = OnRestart;
      connector.onBackToMapButtonClicked = OnBackToMap;
      connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
      if (startParameter.rankingPlay) {
        connector.SetRankingMode();
        // The passed time is rounded up to a whole number before display, so 12.3 shows as 13.
        connector.SetPoints(Mathf.CeilToInt(startParameter.stats.passedTime));
      } else {
        connector.SetNonRankingMode();
      }
      // The clip is assigned before Play so the sound matches gameSound.
      onStartSoundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(gameSound);
      onStartSoundConfig.Play();
      var modelManager = Manager.Get<ModelManager>();
      if (modelManager.HasToShowAdForState(this)) {
        // The ad is delayed by one second of real time, which does not depend on Time.timeScale.
        showAdOn = Time.realtimeSinceStartup + 1.0f;
      }
      Manager.Get<Common.Crosspromo.CrosspromoManager>().TryToShowIconAt(FindObjectOfType<Canvas>(), this, new Vector2(1.0f, 0.5f));
    }

    public override void UpdateState() {
      base.UpdateState();
      // Fires only once, because the deadline is reset to the sentinel right after the ad request.
      if (Time.realtimeSinceStartup > showAdOn) {
        Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(
          AdsContext.StateToStringId(this),
          type => {}
        );
        showAdOn = float.MaxValue;
      }
    }

    private void OnNextLevel() {
      // GetConfigWithNo may return null after the last level, and GotoLevel handles that case by
      // returning to level choice.
      var nextConfig = Manager.Get<LevelsManager>().GetConfigWithNo(startParameter.levelConfig.levelNo + 1);
      var modelManager = Manager.Get<ModelManager>();
      if (modelManager.HasToShowRateReminderForLevel(startParameter.levelConfig.levelNo)) {
        var stateManager = Manager.Get<StateMachineManager>();
        var parameter = new RateUsStateStartParameter {
          onDone = () => GotoLevel(nextConfig)
        };
        stateManager.PushState<RateUsState>(parameter);
      } else {
        GotoLevel(nextConfig);
      }
    }

    private void GotoLevel(LevelConfig nextConfig) {
      // No next level means the player goes back to the level-choice state.
      if (nextConfig == null) {
        Manager.Get<StateMachineManager>().SetState<ChooseLevelState>(null);
      } else {
        var rankingsEnabled = RankingsIdentifiers.RankingsEnabledForLevelNo(nextConfig.levelNo);
        if (rankingsEnabled) {
          var parameter = new StartLevelStateStartParameter {
            levelConfig = nextConfig
          };
          // The start screen is pushed rather than set, so this state stays beneath it on the
          // stack.
          Manager.Get<StateMachineManager>().PushState<StartLevelState>(parameter);
        } else {
          var parameter = new LoadSceneryStateStartParameter {
            levelConfig = nextConfig
          };
          // Levels without rankings skip the start screen and load the scenery directly.
          Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(parameter);
        }
      }
    }

    /// <summary>
    /// Reloads the same level's scenery by passing the current levelConfig back in.
    /// </summary>
    private void OnRestart() {
      var parameter = new LoadSceneryStateStartParameter {
        levelConfig = startParameter.levelConfig
      };
      Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(parameter);
    }

    private void OnBackToMap() {
      Manager.Get<StateMachineManager>().SetState<ChooseLevelState>(null);
    }

    private void OnRanking() {
      var rankingId = RankingsIdentifiers.RankingIdForLevelNo(startParameter.levelConfig.levelNo);
      Manager.Get<SocialPlatformManager>().social.ShowRanking(rankingId);
    }
    #endregion
  }
}
