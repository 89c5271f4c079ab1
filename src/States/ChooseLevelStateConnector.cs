/*
 * Builds the level-selection screen and forwards its button presses to delegates set by the
 * screen's owner. FillWithLevels instantiates one prefab per level config under the grid.
 * FillLevelObject shows the prefab child that matches the level's state and fills in its number,
 * click handler and background icon. Icons are loaded through Resources and cached by path for one
 * fill. The return, sound and achievements buttons are wired in Awake and do nothing while their
 * delegate is unset.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Managers;

namespace Gameplay.States
{
	public class ChooseLevelStateConnector : UIConnector
	{
		public delegate void OnLevelClicked(LevelConfig levelConfig);
		public delegate void OnReturnClicked();
		public delegate void OnSoundOnOffButtonClicked();
		public delegate void OnAchievementsButtonClicked();

		public GridLayoutGroup levelsGrid;
		public GameObject levelPrefab;
		public ScrollRect scrollRect;
		public Button returnButton;
		public Button soundOnOffButton;
		public Button achievementsButton;
		public OnLevelClicked onLevelClicked;
		public OnReturnClicked onReturnButtonClicked;
		public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
		public OnAchievementsButtonClicked onAchievementsButtonClicked;

		/// <summary>
		/// Icon cache keyed by pathToIcon, so levels sharing a path load the sprite once; whatever
		/// Resources.Load returns, null included, is stored.
		/// </summary>
		private Dictionary<string, Sprite> loadedLocationIcons = new Dictionary<string, Sprite>();

		private void Awake()
		{
			soundOnOffButton.onClick.AddListener(() => {
				if(onSoundOnOffButtonClicked != null) {
					onSoundOnOffButtonClicked();
				}
			});

			returnButton.onClick.AddListener(() => {
				if(onReturnButtonClicked != null) {
					onReturnButtonClicked();
				}
			});

			achievementsButton.onClick.AddListener(() => {
				if(onAchievementsButtonClicked != null) {
					onAchievementsButtonClicked();
				}
			});
		}
		public void FillWithLevels(List<LevelConfig> levelConfigs)
		{
			// The cache is reset on each call, so icons are reloaded for every fill.
			loadedLocationIcons.Clear();
			LevelsManager levelsManager = Manager.Get<LevelsManager>();
			foreach(LevelConfig config in levelConfigs) {
				GameObject levelGO = GameObject.Instantiate(levelPrefab);
				FillLevelObject(levelsManager, levelGO, config);
				// Passing false keeps the prefab's local placement rather than its world pose,
				// leaving the grid to position it.
				levelGO.transform.SetParent(levelsGrid.transform, false);
			}
			// A value of 1 scrolls the list back to its top.
			scrollRect.verticalNormalizedPosition = 1;
			
		}
		private void FillLevelObject(LevelsManager manager, GameObject levelGO, LevelConfig config)
		{
			LevelsManager.LevelState state = manager.GetStateFor(config);
			string stateName;
			// The state picks the child to show by name: BLOCKED shows "3", AVAIBLE shows "2", and
			// any other state shows "1". Every child with a different name is deactivated.
			switch(state) {
				case LevelsManager.LevelState.BLOCKED : stateName = "3"; break;
				case LevelsManager.LevelState.AVAIBLE : stateName = "2"; break;
				default : stateName = "1"; break;
			}
			for(int i=0; i<levelGO.transform.childCount; i++){
				Transform t = levelGO.transform.GetChild(i);
				if(t.name == stateName) {
					t.gameObject.SetActive(true);
					Text text = t.GetComponentInChildren<Text>();
					if(text != null) {
						text.text = config.levelNo.ToString();
					}
					Button button = t.GetComponentInChildren<Button>();
					if(button != null) {
						// The listener captures this config, and it reads onLevelClicked at click
						// time, not when the button is filled.
						LevelConfig thatConfig = config;
						button.onClick.AddListener(()=>{
							onLevelClicked(thatConfig);
						});
					}
					Transform backgroundT = t.FindChild("Background");
					if(backgroundT != null) {
						Image image = backgroundT.GetComponent<Image>();
						if(image != null) {
							image.sprite = LoadBackgroundSprite(config);
						}
					}
				}
				else {
					t.gameObject.SetActive(false);
				}
			}
		}
		private Sprite LoadBackgroundSprite(LevelConfig config)
		{
			Sprite image;
			if(!loadedLocationIcons.TryGetValue(config.pathToIcon, out image)) {
				image = Resources.Load<Sprite>(config.pathToIcon);
				loadedLocationIcons[config.pathToIcon] = image;
			}
			return image;
		}
	}
}
