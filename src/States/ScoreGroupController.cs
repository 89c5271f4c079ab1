/*
 * Hides its score panel on Awake and reveals it only when SetScore is called, showing the long
 * score converted to a time and formatted as text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.States {
  public class ScoreGroupController : MonoBehaviour {
    public Text scoreText;

    private void Awake() {
      gameObject.SetActive(false);
    }

    public void SetScore(long score) {
      gameObject.SetActive(true);
      var time = RankingsHelper.ScoreToTime(score);
      var timeStr = RankingsHelper.FormatTime(time);
      scoreText.text = timeStr;
    }
  }
}
