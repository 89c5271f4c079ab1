/*
 * Drives the level-failure screen. Back-to-map, sound, restart, skip and achievements presses go
 * to delegates set by the owner, and unset ones are ignored. The owner can also show or hide the
 * timed score and set an extra info text. FailureStateStartParameter bundles the level config,
 * stats, ranking flag and lose description passed to the failure state.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;
using Gameplay.Rules;

namespace Gameplay.States {
	public class FailureStateStartParameter : Common.Managers.States.StartParameter {
		public LevelConfig levelConfig;
		public Stats stats;
		public bool rankingPlay;
		public string loseDescription;
	}
	public class FailureStateConnector : UIConnector {
		public delegate void OnBackToMapButtonClicked();
		public delegate void OnSoundOnOffButtonClicked();
		public delegate void OnRestartButtonClicked();
		public delegate void OnSkipButtonClicked();
		public delegate void OnAchievementsButtonClicked();

		public GameObject pointsGameObject;
		public GameObject additionalInfoGameObject;
		public GameObject skipGameObject;
		public Button backToMapButton;
		public Button soundOnOffButton;
		public Button restartButton;
		public Button skipButton;
		public Button achievementsButton;

		public OnBackToMapButtonClicked onBackToMapButtonClicked;
		public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
		public OnRestartButtonClicked onRestartButtonClicked;
		public OnSkipButtonClicked onSkipButtonClicked;
		public OnAchievementsButtonClicked onAchievementsButtonClicked;
		
		private void Awake()
		{
			backToMapButton.onClick.AddListener(()=>{
				if(onBackToMapButtonClicked != null) {
					onBackToMapButtonClicked();
				}
			});
			soundOnOffButton.onClick.AddListener(() => {
				if(onSoundOnOffButtonClicked != null) {
					onSoundOnOffButtonClicked();
				}
			});
			restartButton.onClick.AddListener(() => {
				if(onRestartButtonClicked != null) {
					onRestartButtonClicked();
				}
			});
			skipButton.onClick.AddListener(() => {
				if(onSkipButtonClicked != null) {
					onSkipButtonClicked();
				}
			});
			achievementsButton.onClick.AddListener(() => {
				if(onAchievementsButtonClicked != null) {
					onAchievementsButtonClicked();
				}
			});
		}
		/// <summary>
		/// Ranking mode only decides whether the points object is shown; its text comes from
		/// SetPoints.
		/// </summary>
		public void SetNonRankingMode()
		{
			pointsGameObject.SetActive(false);
		}
		public void SetRankingMode()
		{
			pointsGameObject.SetActive(true);
		}
		/// <summary>
		/// The value is a time, formatted by RankingsHelper.FormatTime and written to the first
		/// Text under the points object.
		/// </summary>
		public void SetPoints(float time)
		{
			string timeText = RankingsHelper.FormatTime(time);
			pointsGameObject.GetComponentInChildren<Text>().text = timeText;
		}
		public void SetAdditionalInfoText(string text)
		{
			// Null or empty text leaves the text that was already shown.
			if(!string.IsNullOrEmpty(text)) {
				additionalInfoGameObject.GetComponentInChildren<Text>().text = text;
			}
		}
	}
}
