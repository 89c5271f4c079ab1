/*
 * Lose rule met once stats.remainingTargets is zero or below; Initialize sets nothing, so that
 * count keeps whatever value Stats holds, and the rule neither scores nor shows points.
 */
using System;
using Gameplay.States;

namespace Gameplay.Rules {
    /// <summary>
    /// The lose rule - when there are no targets left.
    /// </summary>
    [Serializable]
    public class OutOfTargetsRule : Rule {
        public override void Initialize(Stats stats) {
        }

        public override bool CheckRule(Stats stats) {
            // A count already at zero when checked meets the rule at once.
            return stats.remainingTargets <= 0;
        }
        
        public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector) {
        }

        public override bool AllowsScoring() {
            return false;
        }

        public override bool ShowsPoints() {
            return false;
        }

        public override string GetTutorialDescription() {
            return string.Empty;
        }

        public override string GetLoseDescription() {
            return "OUT OF TARGETS";
        }
    }
}
