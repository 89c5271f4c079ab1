/*
 * Holds the loading screen until an ad is available or tooMuchTimeOnAdsDownload seconds of real
 * time have passed, then sets the title state.
 */
namespace Gameplay.States
{
	using Common.Managers;
	using Common.Managers.States;
	using Common.Managers.States.UI;
	using UnityEngine;

	public class LoadingState : UIConnectedState<LoadingStateConnector>
	{
		public float tooMuchTimeOnAdsDownload = 8f;

		private float endTime;
		private HeyzapManagerV2 heyzapManager;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			heyzapManager = Manager.Get<HeyzapManagerV2>();
			// Real time makes the limit independent of timeScale; with the default of 8, the title
			// appears at most about 8 seconds after this state starts.
			endTime = Time.realtimeSinceStartup + tooMuchTimeOnAdsDownload;
			if (Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (t) => {});
			}
		}

		public override void UpdateState()
		{
			base.UpdateState();

			bool isEditor = false;
			bool isTooMuchTime = Time.realtimeSinceStartup > endTime;

			if (isTooMuchTime || isEditor || heyzapManager.AreAnyAdsAvaible())
			{
				Manager.Get<StateMachineManager>().SetState<TitleState>(null);
			}
		}
	}
}
