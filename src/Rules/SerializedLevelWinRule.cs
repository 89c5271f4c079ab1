using System;
using UnityEngine;

namespace Gameplay.Rules {
    /// <summary>
    /// Here is the list of the available win rules that should be well checked in LevelController.
    /// </summary>
    [Serializable]
    public class SerializedLevelWinRule {
        /// <summary>
        /// The points needed for win.
        /// </summary>
        public TargetPointsRule pointsRule = new TargetPointsRule();
        /// <summary>
        /// The kills needed for win.
        /// </summary>
        public TargetKillsRule killsRule = new TargetKillsRule();
        /// <summary>
        /// The time needed for win.
        /// </summary>
        public OutOfTimeRule outOfTimeRule = new OutOfTimeRule();
        /// <summary>
        /// The type of win rule - use it to decide which fields should be used.
        /// </summary>
        public WinRuleType ruleType = WinRuleType.TARGET_KILLS;

        /// <summary>
        /// Chooses which of the three rule fields GetRule returns; the other two are ignored.
        /// </summary>
        [Serializable]
        public enum WinRuleType { TARGET_POINTS, TARGET_KILLS, OUT_OF_TIME }

        /// <summary>
        /// Returns the correct win rule.
        /// </summary>
        /// <returns>The win rule.</returns>
        public Rule GetRule() {
            switch(ruleType) {
                case WinRuleType.TARGET_POINTS:
                    return pointsRule;
                case WinRuleType.TARGET_KILLS:
                    return killsRule;
                // Any value besides points and kills falls back to the time rule.
                default:
                    return outOfTimeRule;
            }
        }
    }
}
