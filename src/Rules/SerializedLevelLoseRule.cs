/*
 * Holds one instance of each lose rule, serialized for the Inspector, and ruleType chooses which
 * one GetRule returns, with out-of-ammo as the default.
 */
using UnityEngine;

namespace Gameplay.Rules {
	[System.Serializable]
	public class SerializedLevelLoseRule {

		[System.Serializable]
		public enum LoseRuleType {
			OUT_OF_TIME,
			OUT_OF_AMMO,
			DIE
		}

		public OutOfTimeRule outOfTimeRule = new OutOfTimeRule();
		public OutOfAmmoRule outOfAmmoRule = new OutOfAmmoRule();
		public DieRule dieRule = new DieRule();
		public LoseRuleType ruleType = LoseRuleType.OUT_OF_AMMO;


		public Rule GetRule() {
			switch (ruleType) {
			case LoseRuleType.OUT_OF_TIME: return outOfTimeRule;
			case LoseRuleType.OUT_OF_AMMO: return outOfAmmoRule;
			case LoseRuleType.DIE: return dieRule;
			}
			// Should not happen.
			return dieRule;
		}


	}

}
