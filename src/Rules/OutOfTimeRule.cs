/*
 * Rule keyed to a configured duration: it loads that duration into stats, is met once
 * stats.remainingTime reaches zero, shows elapsed time on the connector, and allows scoring, which
 * makes RulesManager report score rules.
 */
using System;
using UnityEngine;
using Gameplay.States;

namespace Gameplay.Rules {
    /// <summary>
    /// The game rule - survive out of the specified amount of time.
    /// </summary>
    [Serializable]
    public class OutOfTimeRule : Rule {
        /// <summary>
        /// The time to survive and complete the game rule.
        /// </summary>
        public float time = 5;

        private float startTime;

        public override void Initialize(Stats stats) {
            // RulesManager.Update later recomputes remainingTime as maxTime minus the time since
            // InitializeWithRules.
            stats.maxTime = stats.remainingTime = time;
        }

        public override bool CheckRule(Stats stats) {
            return stats.remainingTime <= 0;
        }

        public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector) {
            connector.ShowTimer(stats.passedTime);
        }

        public override bool AllowsScoring() {
            return true;
        }

        public override bool ShowsPoints() {
            return false;
        }

        public override string GetTutorialDescription() {
            // Durations under 61 s read in seconds; longer ones are split after rounding up: 125.2
            // becomes 126, shown as 2 minutes and 6 seconds.
            if(time < 61f) {
                return "You have " + Mathf.CeilToInt(time) + " seconds";
            }
            return "You have " + Mathf.CeilToInt(time) / 60 + " minutes and " + (Mathf.CeilToInt(time) % 60) + " seconds";
        }

        public override string GetLoseDescription() {
            return "OUT OF TIME";
        }
    }
}
