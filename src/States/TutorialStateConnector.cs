/*
 * A view-side bridge for the tutorial screen. Awake routes its three buttons to delegate fields
 * that TutorialState assigns in StartState.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace Gameplay.States {
  public class TutorialStateConnector : UIConnector {
    public Button soundOnOffButton;
    public Button startButton;
    public Button achievementsButton;

    #region Delegate
    public delegate void OnSoundOnOffButtonClicked();
    public delegate void OnStartButtonClicked();
    public delegate void OnAchievementsButtonClicked();

    /// <summary>
    /// These fields stay null until TutorialState.StartState runs, and until then clicks are
    /// ignored.
    /// </summary>
    public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked = null;
    public OnStartButtonClicked onStartButtonClicked = null;
    public OnAchievementsButtonClicked onAchievementsButtonClicked = null;
    #endregion

    #region MonoBehaviour implementation
    /// <summary>
    /// The listeners read each field at click time, so it does not matter that Awake runs before
    /// StartState assigns the handlers.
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
      achievementsButton.onClick.AddListener(() => {
        if (onAchievementsButtonClicked != null) {
          onAchievementsButtonClicked();
        }
      });
    }
    #endregion
  }
}
