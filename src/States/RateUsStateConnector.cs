/*
 * Connects the rate-us screen's buttons to delegates set by its owner. Each of the five stars
 * reports its number from 1 to 5, and the return and sound buttons report their clicks. Listeners
 * are added once in Awake, and a null delegate makes its click do nothing.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.States
{
    public class RateUsStateConnector : UIConnector
    {
        public delegate void OnApplyButtonClicked(int starNo);

        public delegate void OnReturnButtonClicked();

        public delegate void OnSoundOnOffButtonClicked();

        public Button star1;
        public Button star2;
        public Button star3;
        public Button star4;
        public Button star5;
        public Button returnButton;
        public Button soundOnOffButton;

        public OnApplyButtonClicked      onApplyButtonClicked;
        public OnReturnButtonClicked     onReturnButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;

        private void Awake()
        {
            AssertNotNull(star1, star2, star3, star4, star5, returnButton, soundOnOffButton);

            Button[] stars = { star1, star2, star3, star4, star5 };
            for (int i = 0; i < stars.Length; i++)
            {
                // A fresh copy is made on each pass; lambdas capturing i would all read its final
                // value, so every star would report 6.
                int starNo = i + 1;
                stars[i].onClick.AddListener(() => { onApplyButtonClicked?.Invoke(starNo); });
            }

            returnButton.onClick.AddListener(() => { onReturnButtonClicked?.Invoke(); });

            soundOnOffButton.onClick.AddListener(() => { onSoundOnOffButtonClicked?.Invoke(); });
        }
    }
}
