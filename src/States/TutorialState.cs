/*
 * Runs the tutorial screen. It wires start, sound and achievements buttons, plays a start sound
 * and may show an interstitial ad with an empty completion callback. Start removes the screen by
 * popping it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay.Audio;

namespace Gameplay.States {
  public class TutorialState : UIConnectedState<TutorialStateConnector> {
    public Sound onStartSoundConfig;

    public override void StartState(StartParameter parameter) {
      base.StartState(parameter);
      connector.onStartButtonClicked = OnStart;
      connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
      connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
      onStartSoundConfig.Play();
      var modelManager = Manager.Get<ModelManager>();
      if (modelManager.HasToShowAdForState(this)) {
        Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(
          AdsContext.StateToStringId(this),
          type => {}
        );
      }
    }

    /// <summary>
    /// Popping returns control to whichever state lies beneath the tutorial.
    /// </summary>
    private void OnStart() {
      Manager.Get<StateMachineManager>().PopState();
    }
  }
}
