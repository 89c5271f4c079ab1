using System;
using Gameplay.States;

namespace Gameplay.Rules {
    /// <summary>
    /// The game rule - kill the specified amount of targets.
    /// </summary>
    [Serializable]
    public class TargetKillsRule : Rule {
        /// <summary>
        /// The kills to get and complete the game rule.
        /// </summary>
        public int targetKills = 1;

        public override void Initialize(Stats stats) {
            // Copies the target into stats so CheckRule and the display read the same value.
            stats.targetKills = targetKills;
        }

        public override bool CheckRule(Stats stats) {
            // Met once kills reach or pass the target; a target of zero is met at once.
            return stats.kills >= stats.targetKills;
        }

        public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector) {
            connector.ShowKills(stats.kills, stats.targetKills);
        }

        public override bool AllowsScoring() {
            // Kill levels never ask for a local ranking on their own.
            return false;
        }

        public override bool ShowsPoints() {
            return false;
        }

        public override string GetTutorialDescription() {
            return "Hit " + targetKills + " targets";
        }

        public override string GetLoseDescription() {
            return string.Empty;
        }
    }
}
