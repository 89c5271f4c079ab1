/*
 * Feedback screen that forwards return, sound and send presses to owner-set delegates and ignores
 * unset ones; send passes on the input field's text. The start parameter carries the completion
 * callback, typed by the rate-us state's OnDone delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace Gameplay.States
{
	public class FeedbackStateStartParameter : Common.Managers.States.StartParameter
	{
		public RateUsStateStartParameter.OnDone onDone;
	}

	public class FeedbackStateConnector : UIConnector
	{
		public delegate void OnSendButtonClicked(string feedback);
		public delegate void OnReturnButtonClicked();
		public delegate void OnSoundOnOffButtonClicked();

		public Button returnButton;
		public Button soundOnOffButton;
		public InputField feedbackInputField;
		public Button sendButton;
		public OnSendButtonClicked onSendButtonClicked;
		public OnReturnButtonClicked onReturnButtonClicked;
		public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;

		private void Awake()
		{
			returnButton.onClick.AddListener(() => {
				if(onReturnButtonClicked != null) {
					onReturnButtonClicked();
				}
			});
			soundOnOffButton.onClick.AddListener(() => {
				if(onSoundOnOffButtonClicked != null) {
					onSoundOnOffButtonClicked();
				}
			});
			sendButton.onClick.AddListener(() => {
				if(onSendButtonClicked != null) {
					// The text is read at click time and may be empty.
					onSendButtonClicked(feedbackInputField.text);
				}
			});
		}
	}
}
