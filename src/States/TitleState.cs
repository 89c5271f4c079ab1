/*
 * Runs the title screen. On entry it pauses game time, mutes weapon audio, wires the screen's
 * buttons, starts music, and may show an interstitial ad and a crosspromo icon. Each update shows
 * the ad test button only in developer mode. Pressing start hands control to level selection.
 */
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay.Audio;
using UnityEngine;

namespace Gameplay.States
{
	public class TitleState : UIConnectedState<TitleStateConnector>
	{
		public override void StartState(StartParameter parameter)
		{
			// Pauses anything driven by scaled time while the title is shown.
			Time.timeScale = 0f;

			base.StartState(parameter);
			
			Manager.Get<MixersManager>().MuteWeapon();

			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onStartButtonClicked = OnStart;
			connector.onSeeOtherGamesButtonClicked = OnSeeOtherGames;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			Manager.Get<MusicManager>().Play();

			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				// The ad's completion result is ignored.
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (b) => {});
			}

			connector.onAdTestsButtonClicked = () => Heyzap.HeyzapAds.ShowMediationTestSuite();

			Manager.Get<CrosspromoManager>().TryToShowIconAt(Manager.Get<CanvasManager>().canvas, this, new Vector2(1f, 0.5f));
		}

		void OnStart()
		{
			Manager.Get<StateMachineManager>().SetState<ChooseLevelState>(null);
		}

		public override void UpdateState()
		{
			base.UpdateState();
			// Checked every update, so the button appears or hides as soon as developer mode
			// changes.
			connector.adTestsButton.gameObject.SetActive(MonoBehaviourSingleton<Common.Behaviours.DeveloperModeBehaviour>.get.isDeveloper);
		}

		private void OnSeeOtherGames()
		{
			Application.OpenURL (MonoBehaviourSingleton<GlobalConfig>.get.seeOtherGamesAndroid);

			Manager.Get<StatsManager>().SeeOtherGamesClicked();
		}
	}
}
