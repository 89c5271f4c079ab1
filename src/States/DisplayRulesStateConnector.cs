/*
 * Shows the rules for a level before play: the level number, one entry per rule with an icon and
 * tutorial text, and an optional wind rule. Button presses go to delegates assigned by the owner
 * and are ignored while those are unset. DisplayRulesStateStartParameter carries the level config
 * into the state.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;
using System.Collections.Generic;
using Gameplay.Rules;

namespace Gameplay.States {
	public class DisplayRulesStateStartParameter : Common.Managers.States.StartParameter {
		public LevelConfig levelConfig;
	}
	public class DisplayRulesStateConnector : UIConnector {
		public delegate void OnSoundOnOffButtonClicked();
		public delegate void OnStartButtonClicked();
		public delegate void OnAchievementsButtonClicked();

		public Text levelText;
		public RectTransform rulesContainer;
		public GameObject rulePrefab;
		public GameObject windRuleGameObject;
		public Button soundOnOffButton;
		public Button startButton;
		public Button achievementsButton;

		public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
		public OnStartButtonClicked onStartButtonClicked;
		public OnAchievementsButtonClicked onAchievementsButtonClicked;

		private void Awake()
		{
			AssertNotNull(levelText, rulesContainer, rulePrefab, windRuleGameObject, soundOnOffButton, startButton);
			soundOnOffButton.onClick.AddListener(() => {
				if(onSoundOnOffButtonClicked != null) {
					onSoundOnOffButtonClicked();
				}
			});
			startButton.onClick.AddListener(() => {
				if(onStartButtonClicked != null) {
					onStartButtonClicked();
				}
			});
			achievementsButton.onClick.AddListener(() => {
				if(onAchievementsButtonClicked != null) {
					onAchievementsButtonClicked();
				}
			});
		}
		public void SetLevel(int levelNo)
		{
			levelText.text = levelNo.ToString();
		}
		public void FillWithRules(List<Rule> winRules, List<Rule> loseRules, bool wind)
		{
			// Win rules come before lose rules. The combined list is a new copy, so the caller's
			// lists are left unchanged.
			List<Rule> rules = new List<Rule>(winRules);
			rules.AddRange(loseRules);
			for(int i=0; i<rules.Count; i++) {
				Rule rule = rules[i];
				if(string.IsNullOrEmpty(rule.GetTutorialDescription())) {
					continue;
				}
				GameObject ruleGO = Instantiate(rulePrefab);
				ruleGO.transform.SetParent(rulesContainer, false);
				Sprite sprite = GetSpriteFor(rule);
				ruleGO.GetComponentInChildren<Image>().sprite = sprite;
				ruleGO.GetComponentInChildren<Text>().text = rule.GetTutorialDescription();
				ruleGO.name = "Rule";
				// Names use the index in the combined list, skipped rules included, so suffixes
				// can have gaps: if rule 1 has no text, the entries are "Rule" and "Rule (2)".
				if(i > 0) {
					ruleGO.name += " ("+i+")";
				}
			}
			/*Forces layout refresh*/
			if(gameObject.activeSelf) {
				// Toggling only when already active avoids switching on a hidden screen.
				gameObject.SetActive(false);
				gameObject.SetActive(true);
			}
			windRuleGameObject.SetActive(wind);
			//rozwiązuje problem z wciskaniem się do siatki w takt zmiany rozmiaru "wind rule"
			windRuleGameObject.transform.SetParent(null);
			// SetParent makes the wind rule the last child, after the generated rules. Because the
			// world pose is kept, Unity may change its local scale, so the scale is reset.
			windRuleGameObject.transform.SetParent(rulesContainer);
			windRuleGameObject.transform.localScale = Vector3.one;
		}
		private Sprite GetSpriteFor(Rule rule)
		{
			return Resources.Load<Sprite>(rule.GetPathToIcon());
		}
	}
}
