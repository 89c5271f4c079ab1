/*
 * A view-side bridge for the pre-level screen. On Awake it hooks every button to a delegate field
 * that the owning state fills in later. It also exposes methods that route scores to the matching
 * ScoreGroupController panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;
using Common.Managers.SocialPlatforms;

namespace Gameplay.States {
  public class StartLevelStateConnector : UIConnector {
    public ScoreGroupController playerScoreGroup;
    public ScoreGroupController bestScoreGroup;
    public ScoreGroupController friendScoreGroup;
    public Button rankingsButton;
    public Button playButton;
    public Button backToMapButton;
    public Button soundOnOffButton;
    public Button achievementsButton;

    #region Delegate
    public delegate void OnBackToMapButtonClicked();
    public delegate void OnSoundOnOffButtonClicked();
    public delegate void OnRankingsButtonClicked();
    public delegate void OnPlayButtonClicked();
    public delegate void OnAchievementsButtonClicked();

    /// <summary>
    /// These stay null until the state assigns them, and clicking a button whose delegate is null
    /// does nothing.
    /// </summary>
    public OnBackToMapButtonClicked onBackToMapButtonClicked = null;
    public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked = null;
    public OnRankingsButtonClicked onRankingsButtonClicked = null;
    public OnPlayButtonClicked onPlayButtonClicked = null;
    public OnAchievementsButtonClicked onAchievementsButtonClicked = null;
    #endregion

    #region UI Refresh
    public void SetPlayerScore(long score) {
      // Scores of 0 or less keep the player panel hidden. A stored score of 0 therefore means no
      // score is shown.
      if (score > 0) {
        playerScoreGroup.SetScore(score);
      }
    }
    /// <summary>
    /// The best and friend panels have no positive check, so a score of 0 still reveals them.
    /// </summary>
    public void SetBestScore(long score) {
      bestScoreGroup.SetScore(score);
    }
    public void SetFriendScore(long score) {
      friendScoreGroup.SetScore(score);
    }
    /// <summary>
    /// Activates the object and shows the texture in its first RawImage child, or hides that child
    /// when the texture is null. It then writes the score, converted to a time and formatted, into
    /// the first Text child.
    /// </summary>
    private void SetScore(GameObject go, Texture tex, long score) {
      go.SetActive(true);
      var rawImage = go.GetComponentInChildren<RawImage>();
      if (rawImage != null) {
        if (tex != null) {
          rawImage.gameObject.SetActive(true);
          rawImage.texture = tex;
        } else {
          rawImage.gameObject.SetActive(false);
        }
      }
      var time = RankingsHelper.ScoreToTime(score);
      var timeStr = RankingsHelper.FormatTime(time);
      var scoreText = go.GetComponentInChildren<Text>();
      scoreText.text = timeStr;
    }
    #endregion

    #region MonoBehaviour implementation
    /// <summary>
    /// Each listener reads its delegate field at click time rather than capturing it now. The state
    /// can therefore assign or replace handlers after Awake has run.
    /// </summary>
    private void Awake() {
      backToMapButton.onClick.AddListener(() => {
        if (onBackToMapButtonClicked != null) {
          onBackToMapButtonClicked();
        }
      });
      rankingsButton.onClick.AddListener(() => {
        if (onRankingsButtonClicked != null) {
          onRankingsButtonClicked();
        }
      });
      playButton.onClick.AddListener(() => {
        if (onPlayButtonClicked != null) {
          onPlayButtonClicked();
        }
      });
      soundOnOffButton.onClick.AddListener(() => {
        if (onSoundOnOffButtonClicked != null) {
          onSoundOnOffButtonClicked();
        }
      });
      achievementsButton.onClick.AddListener(() => {
        if (onAchievementsButtonClicked != null) {
          onAchievementsButtonClicked();
        }
      });
    }
    #endregion
  }
}
