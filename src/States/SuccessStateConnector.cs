/*
 * A view-side bridge for the level-complete screen. Awake hooks each button to a nullable delegate
 * field that the state fills in. Other methods show or hide the points display and leaderboard
 * button together, and write the formatted time.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace Gameplay.States {
  public class SuccessStateConnector : UIConnector {
    public GameObject pointsGameObject;
    public Button backToMapButton;
    public Button leadershipsButton;
    public Button restartButton;
    public Button nextLevelButton;
    public Button soundOnOffButton;
    public Button achievementsButton;

    #region Delegate
    public delegate void OnBackToMapButtonClicked();
    public delegate void OnLeadershipsButtonClicked();
    public delegate void OnRestartButtonClicked();
    public delegate void OnNextLevelButtonClicked();
    public delegate void OnSoundOnOffButtonClicked();
    public delegate void OnAchievementsButtonClicked();

    public OnBackToMapButtonClicked onBackToMapButtonClicked = null;
    /// <summary>
    /// This field, not one with a matching name, is what the leadershipsButton listener calls.
    /// </summary>
    public OnLeadershipsButtonClicked onRankingButtonClicked = null;
    public OnRestartButtonClicked onRestartButtonClicked = null;
    public OnNextLevelButtonClicked onNextLevelButtonClicked = null;
    public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked = null;
    public OnAchievementsButtonClicked onAchievementsButtonClicked = null;
    #endregion

    #region UI Update
    public void SetNonRankingMode() {
      // The points display and the leaderboard button are always toggled together by these two
      // methods.
      pointsGameObject.SetActive(false);
      leadershipsButton.gameObject.SetActive(false);
    }

    public void SetRankingMode() {
      pointsGameObject.SetActive(true);
      leadershipsButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Takes a time value directly, with no score-to-time conversion like the one
    /// ScoreGroupController does.
    /// </summary>
    public void SetPoints(float time) {
      var timeStr = RankingsHelper.FormatTime(time);
      pointsGameObject.GetComponentInChildren<Text>().text = timeStr;
    }
    #endregion

    #region MonoBehaviour implementation
    /// <summary>
    /// The lambdas look up the fields when clicked, so handlers assigned by the state after Awake
    /// still take effect. A null field makes the click a no-op.
    /// </summary>
    private void Awake() {
      backToMapButton.onClick.AddListener(() => {
        if (onBackToMapButtonClicked != null) {
          onBackToMapButtonClicked();
        }
      });
      leadershipsButton.onClick.AddListener(() => {
        if (onRankingButtonClicked != null) {
          onRankingButtonClicked();
        }
      });
      restartButton.onClick.AddListener(() => {
        if (onRestartButtonClicked != null) {
          onRestartButtonClicked();
        }
      });
      nextLevelButton.onClick.AddListener(() => {
        if (onNextLevelButtonClicked != null) {
          onNextLevelButtonClicked();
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
