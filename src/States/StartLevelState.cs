/*
 * Runs the pre-level screen. It wires the connector's buttons to handlers, plays a start sound and
 * fills the player, friend and best score panels. The player score is first read from PlayerPrefs,
 * then each panel is overwritten whenever the social platform's asynchronous score load calls
 * back. Play replaces this state with scenery loading for the same level. Back pops it off the
 * state stack.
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
  public class StartLevelStateStartParameter : StartParameter {
    public LevelConfig levelConfig;
  }

  public class StartLevelState : UIConnectedState<StartLevelStateConnector> {
    public Sound onStartSoundConfig;

    private LevelConfig levelConfig;
    private SocialPlatformManager socialManager;
    private string rankingId;

    #region States implementation
    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);
      // The parameter must be a StartLevelStateStartParameter; any other type makes the as-cast
      // yield null and the next line throws.
      var startParameter = parameter as StartLevelStateStartParameter;
      levelConfig = startParameter.levelConfig;
      connector.onRankingsButtonClicked = OnRanking;
      connector.onPlayButtonClicked = OnPlay;
      connector.onBackToMapButtonClicked = OnBackToMap;
      connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
      connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
      onStartSoundConfig.Play();
      socialManager = Manager.Get<SocialPlatformManager>();
      rankingId = RankingsIdentifiers.RankingIdForLevelNo(levelConfig.levelNo);
      // Shows the locally stored score at once so the panel is not empty while the platform loads.
      // A stored 0 leaves the panel hidden, because SetPlayerScore ignores scores of 0 or less.
      connector.SetPlayerScore(GetPlayerScoreFromPrefs());
      // The three loads are independent callbacks that may arrive in any order, and each one
      // updates only its own panel.
      socialManager.social.LoadPlayerScore(rankingId,
        score => {
          connector.SetPlayerScore(score.value);
        }
      );
      socialManager.social.LoadBestFriendScore(rankingId,
        score => {
          connector.SetFriendScore(score.value);
        }
      );
      socialManager.social.LoadBestScore(rankingId,
        score => {
          connector.SetBestScore(score.value);
        }
      );
      var modelManager = Manager.Get<ModelManager>();
      // The ad's completion callback is empty, so the screen does not wait for the ad.
      if (modelManager.HasToShowAdForState(this)) {
        Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(
          AdsContext.StateToStringId(this),
          type => {}
        );
      }
    }

    private long GetPlayerScoreFromPrefs() {
      var rankingId = RankingsIdentifiers.RankingIdForLevelNo(levelConfig.levelNo);
      // PlayerPrefs keeps the value as a float keyed by the ranking id. It is scaled by
      // TIME_DIVIDER and rounded to get the long score unit, and a missing key gives 0.
      return (long)Mathf.Round(PlayerPrefs.GetFloat(rankingId, 0) * RankingsHelper.TIME_DIVIDER);
    }

    private void OnRanking() {
      var rankingId = RankingsIdentifiers.RankingIdForLevelNo(levelConfig.levelNo);
      socialManager.social.ShowRanking(rankingId);
    }

    private void OnPlay() {
      // This state pops itself before the scenery state is set, so it does not remain beneath the
      // level.
      Manager.Get<StateMachineManager>().PopState();
      var parameter = new LoadSceneryStateStartParameter {
        levelConfig = levelConfig
      };
      Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(parameter);
    }

    private void OnBackToMap() {
      // Only a pop, so control returns to whichever state lies beneath this one.
      Manager.Get<StateMachineManager>().PopState();
    }
    #endregion
  }

}
