/*
 * A view-side bridge for the title screen. Awake routes five of its buttons through nullable
 * delegate fields, which the owning state assigns. Clicking a button whose field is still null
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace Gameplay.States {
  public class TitleStateConnector : UIConnector {
    public Button soundOnOffButton;
    public Button startButton;
    public Button seeOtherGamesButton;
    public Button wwwButton;
    public Button achievementsButton;
    public Button adTestsButton;

    #region Delegate
    public delegate void OnSoundOnOffButtonClicked();
    public delegate void OnStartButtonClicked();
    public delegate void OnSeeOtherGamesButtonClicked();
    public delegate void OnAdTestsButtonClicked();
    public delegate void OnAchievementsButtonClicked();

    /// <summary>
    /// Public fields start null and are set by whichever state owns this connector.
    /// </summary>
    public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked = null;
    public OnStartButtonClicked onStartButtonClicked = null;
    public OnSeeOtherGamesButtonClicked onSeeOtherGamesButtonClicked = null;
    public OnAdTestsButtonClicked onAdTestsButtonClicked = null;
    public OnAchievementsButtonClicked onAchievementsButtonClicked = null;
    #endregion

    #region MonoBehaviour implementation
    /// <summary>
    /// Each lambda reads its field at click time, so assignments made after Awake are honoured.
    /// </summary>
    private void Awake() {
      soundOnOffButton.onClick.AddListener(() => {
        if (onSoundOnOffButtonClicked != null) {
          onSoundOnOffButtonClicked();
        }
      });
      startButton.onClick.AddListener(() => {
        if (onStartButtonClicked != null) {
          onStartButtonClicked();
        }
      });
      seeOtherGamesButton.onClick.AddListener(() => {
        if (onSeeOtherGamesButtonClicked != null) {
          onSeeOtherGamesButtonClicked();
        }
      });
      // The ad-tests button goes through its own delegate, just like the other buttons.
      adTestsButton.onClick.AddListener(() => {
        if (onAdTestsButtonClicked != null) {
          onAdTestsButtonClicked();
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
