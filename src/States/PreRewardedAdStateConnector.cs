/*
 * Skip-level offer UI connector. Awake subscribes the return, sound, OK and achievements buttons
 * to lambdas that forward clicks to delegate fields assigned by the state. It also exposes the
 * waiting overlay that the state toggles during an ad request.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.States
{
    public class PreRewardedAdStateConnector : UIConnector
    {
        public delegate void OnOKButtonClicked();

        public delegate void OnReturnButtonClicked();

        public delegate void OnSoundOnOffButtonClicked();

        public delegate void OnAchievementsButtonClicked();

        public Button returnButton;
        public Button soundOnOffButton;
        public Button okButton;
        public Button achievementsButton;

        public GameObject waitingOverlayGameObject;

        public OnOKButtonClicked        onOKButtonClicked;
        public OnReturnButtonClicked    onReturnButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;

        private void Awake()
        {
            // Checks three of the buttons before listeners are attached.
            AssertNotNull(returnButton, soundOnOffButton, okButton);

            returnButton.onClick.AddListener(() => { onReturnButtonClicked?.Invoke(); });

            soundOnOffButton.onClick.AddListener(() => { onSoundOnOffButtonClicked?.Invoke(); });

            // A null delegate makes a click a no-op; the field is read at click time.
            okButton.onClick.AddListener(() => { onOKButtonClicked?.Invoke(); });
            
            achievementsButton.onClick.AddListener(() => { onAchievementsButtonClicked?.Invoke(); });
        }
    }
}
