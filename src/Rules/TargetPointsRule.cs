using System;
using Gameplay.States;

namespace Gameplay.Rules {
    /// <summary>
    /// The game rule - get the specified amount of points.
    /// </summary>
    [Serializable]
    public class TargetPointsRule : Rule {
        /// <summary>
        /// The points to get and complete the game rule.
        /// </summary>
        public int targetPoints = 1;

        public override void Initialize(Stats stats) {
            // Copies the target into stats so CheckRule and the display read the same value.
            stats.targetPoints = targetPoints;
        }

        public override bool CheckRule(Stats stats) {
            // Met once points reach or pass the target, so overshooting still wins.
            return stats.points >= stats.targetPoints;
        }

        public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector) {
            connector.ShowPoints(stats.points, stats.targetPoints);
        }

        public override bool AllowsScoring() {
            // Points levels never ask for a local ranking on their own.
            return false;
        }

        public override bool ShowsPoints() {
            return true;
        }

        public override string GetTutorialDescription() {
            // Uses the serialized value rather than stats, so it works before Initialize.
            return "Get " + targetPoints + " points";
        }

        public override string GetLoseDescription() {
            return string.Empty;
        }
    }
}
