/*
 * Lose rule that starts the player at one hit point and is met once hp is zero or below; it
 * neither scores, shows points nor sends stats to the connector.
 */
using System;
using Gameplay.States;

namespace Gameplay.Rules {
    /// <summary>
    /// The lose rule - when the player dies.
    /// </summary>
    [Serializable]
    public class DieRule : Rule {
        public override void Initialize(Stats stats) {
            // Overwrites any earlier hp, so any decrease of 1 or more meets the rule.
            stats.hp = 1;
        }

        public override bool CheckRule(Stats stats) {
            return stats.hp <= 0;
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
            return "Don't get killed!";
        }

        public override string GetLoseDescription() {
            return "YOU DIED";
        }
    }
}
