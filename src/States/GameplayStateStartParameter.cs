/*
 * Carries the level config and scenery that a gameplay state starts with.
 */
using UnityEngine;
using Common.Managers.States.UI;

namespace Gameplay.States {
	public class GameplayStateStartParameter : Common.Managers.States.StartParameter {
		public LevelConfig levelConfig;
		public Scenery scenery;
	}
}
