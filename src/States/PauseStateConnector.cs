/*
 * Pause screen UI connector that wires five buttons to public delegate fields assigned by the
 * owning state, plus a start parameter carrying a level config. Awake subscribes each button once,
 * so the state can later swap or clear the delegates without touching the buttons.
 */
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States.UI;
using Common.Managers.States;
using Gameplay.Audio;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Gameplay.States
{
    public class PauseStateStartParameter : StartParameter
    {
        public LevelConfig levelConfig;
    }

    public class PauseStateConnector : UIConnector
    {
        public delegate void OnQuitButtonClicked();

        public delegate void OnRestartButtonClicked();

        public delegate void OnReturnButtonClicked();

        public delegate void OnSoundOnOffButtonClicked();

        public delegate void OnAchievementsButtonClicked();

        public Button quitButton;
        public Button restartButton;
        public Button returnButton;
        public Button soundOnOffButton;
        public Button achievementsButton;

        /// <summary>
        /// These stay null until a state assigns them; clicking a button whose delegate is null
        /// does nothing.
        /// </summary>
        public OnQuitButtonClicked onQuitButtonClicked;
        public OnRestartButtonClicked onRestartButtonClicked;
        public OnReturnButtonClicked onReturnButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;

        private void Awake()
        {
            // The lambda reads the field at click time, so a later reassignment takes effect.
            quitButton.onClick.AddListener(() => { onQuitButtonClicked?.Invoke(); });

            restartButton.onClick.AddListener(() => { onRestartButtonClicked?.Invoke(); });

            returnButton.onClick.AddListener(() => { onReturnButtonClicked?.Invoke(); });

            soundOnOffButton.onClick.AddListener(() => { onSoundOnOffButtonClicked?.Invoke(); });

            achievementsButton.onClick.AddListener(() => { onAchievementsButtonClicked?.Invoke(); });
        }
    }
}
