/*
 * Drives the gameplay HUD. On wake it hides the timer, ammo, points and kills panels, and each one
 * is shown when the state first reports a value. Pause button clicks are forwarded to the delegate
 * that the state assigns. Points and kills fire a bump animation when their value changes between
 * calls. Wind is animated in FixedUpdate, easing from 0 toward the target over one second, and
 * RefreshWindScale stretches either the left or the right bar by the wind's size.
 */
namespace Gameplay.States
{
	using Common.Managers.States.UI;
	using Common.Utils;
	using GameUI;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	public class GameplayStateConnector : UIConnector
	{
		private const float windAnimationDuration = 1;

		public GameObject whiteTimerGameObject;
		public GameObject redTimerGameObject;
		public GameObject ammoGameObject;
		public GameObject analogStickGameObject;
		public GameObject pointsGameObject;
		public GameObject killsGameObject;
		public Animator pointsAnimator;
		public Animator killsAnimator;
		public GameObject windGameObject;
		public Text whiteTimerText;
		public Text redTimerText;
		public Text arrowsText;
		public Text pointsText;
		public Text killsText;
		public RectTransform windLeft;
		public RectTransform windRight;
		public Button pauseButton;

		public OnPauseButtonClicked onPauseButtonClicked;

		/// <summary>
		/// Null until the first ShowPoints or ShowKills call, so the first display never bumps.
		/// </summary>
		private int? lastPoints;
		private int? lastKills;
		/// <summary>
		/// Both start at -999, so the first SetWind with any ordinary value counts as a change.
		/// </summary>
		private float currentWind = -999;
		private float targetWind = -999;
		private float windChangeStartTime;

		public delegate void OnPauseButtonClicked();

		private void Awake()
		{
			AssertNotNull(new UnityEngine.Object[] { whiteTimerGameObject, redTimerGameObject, ammoGameObject, pointsGameObject, killsGameObject, whiteTimerText, redTimerText, pointsText, killsText, analogStickGameObject });
			whiteTimerGameObject.SetActive(false);
			redTimerGameObject.SetActive(false);
			ammoGameObject.SetActive(false);
			pointsGameObject.SetActive(false);
			killsGameObject.SetActive(false);
			analogStickGameObject.SetActive(true);

			// The delegate is read at click time, so the state may assign it after Awake.
			pauseButton.onClick.AddListener(() =>
			{
				if (onPauseButtonClicked != null)
				{
					onPauseButtonClicked();
				}
			});
		}

		public void ShowTimer(float timeRemaining)
		{
			// Times below 0 or above 60 seconds leave the timer as it is.
			if (timeRemaining < 0 || timeRemaining > 60)
			{
				return;
			}

			string timeString = RankingsHelper.FormatTime(timeRemaining);

			// Below 55 the white timer shows; from 55 to 60 inclusive the red one shows.
			if (timeRemaining < 55)
			{
				redTimerGameObject.SetActive(false);
				whiteTimerGameObject.SetActive(true);
				whiteTimerText.text = timeString;
			}
			else
			{
				redTimerGameObject.SetActive(true);
				whiteTimerGameObject.SetActive(false);
				redTimerText.text = timeString;
			}
		}

		public void ShowAmmo(int ammo, int maxAmmo)
		{
			ammoGameObject.SetActive(true);
			arrowsText.text = "x" + ammo;
		}

		public void ShowPoints(int points, int targetPoints)
		{
			pointsGameObject.SetActive(true);
			pointsText.text = points + " / " + targetPoints;

			// Example: 3 then 4 points bumps; 4 again does not.
			if (lastPoints != null && lastPoints.Value != points)
			{
				pointsAnimator.SetTrigger("Bump");
			}

			lastPoints = points;
		}

		public void ShowKills(int kills, int targetKills)
		{
			killsGameObject.SetActive(true);
			killsText.text = kills + " / " + targetKills;

			if (lastKills != null && lastKills.Value != kills)
			{
				killsAnimator.SetTrigger("Bump");
			}

			lastKills = kills;
		}

		public void SetWind(float wind)
		{
			if (targetWind != wind)
			{
				targetWind = wind;

				// Zero wind hides the indicator and sets currentWind at once, so FixedUpdate has
				// nothing to animate.
				if (wind == 0)
				{
					windGameObject.SetActive(false);
					currentWind = targetWind;
				}
				else
				{
					windGameObject.SetActive(true);
				}

				windChangeStartTime = Time.time;
			}
		}

		private void FixedUpdate()
		{
			if (currentWind != targetWind)
			{
				// With windAnimationDuration at 1, progress equals the seconds since the change;
				// easing always starts from 0, not from the previous wind.
				float progress = (Time.time - windChangeStartTime) / windAnimationDuration;
				currentWind = Easing.Ease(EaseType.OutBack, 0, targetWind, progress, true);
				RefreshWindScale();
			}
		}

		private void RefreshWindScale()
		{
			// Negative wind stretches the left bar by its size and collapses the right one; for
			// example, -0.5 gives the left bar an x scale of 0.5.
			if (currentWind < 0)
			{
				windLeft.localScale = new Vector3(-currentWind, 1, 1);
				windRight.localScale = new Vector3(0, 1, 1);
			}
			else
			{
				windLeft.localScale = new Vector3(0, 1, 1);
				windRight.localScale = new Vector3(currentWind, 1, 1);
			}

			if (windLeft.localScale.x != 0)
			{
				// The child gets the inverse scale, 2 in that example, so it keeps its size while
				// its parent stretches; a zero scale is skipped to avoid dividing by zero.
				windLeft.GetChild(0).localScale = new Vector3(1 / windLeft.localScale.x, 1 / windLeft.localScale.y, 1 / windLeft.localScale.z);
			}

			if (windRight.localScale.x != 0)
			{
				windRight.GetChild(0).localScale = new Vector3(1 / windRight.localScale.x, 1 / windRight.localScale.y, 1 / windRight.localScale.z);
			}
		}
	}
}
