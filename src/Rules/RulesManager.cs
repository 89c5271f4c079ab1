using System.Collections.Generic;
using UnityEngine;
using Gameplay.States;
using Common.Managers;

namespace Gameplay.Rules {
    /// <summary>
    /// Stores the current stats of the currently played level.
    /// With every frame checks, if the player loses or wins.
    /// </summary>
    public class RulesManager : Manager {
        /// <summary>
        /// The win rules for current level.
        /// </summary>
        private List<Rule> winRules;
        /// <summary>
        /// The lose rules for current level.
        /// </summary>
        private List<Rule> loseRules;
        /// <summary>
        /// The current stats for current level (like: 450 points, 12 kills, 23 seconds out of 60, 1 bullet out 1 for staging etc.).
        /// </summary>
        public Stats stats { get; private set; }
        /// <summary>
        /// If at least one of the specified rules ask to have the ranking local.
        /// </summary>
        private bool scoreRules;
        /// <summary>
        /// If at least one of the spcified rules are about having the points on the screen.
        /// </summary>
        private bool showsPoints;
        /// <summary>
        /// The time at which the rules were initialized, used to calculate the remaining time.
        /// </summary>
        private float initTime;

        public override void Init() {
            Clear();
        }

        /// <summary>
        /// Rules set stats in list order, win rules before lose rules, so a later rule writing the
        /// same field wins.
        /// </summary>
        public void InitializeWithRules(List<Rule> win, List<Rule> lose) {
            winRules = win;
            loseRules = lose;
            scoreRules = false;
            showsPoints = false;
            // Stats are reset before the rules fill them, so values from an earlier level never
            // carry over.
            stats.Clear();

            foreach(var rule in winRules) {
                rule.Initialize(stats);

                // One scoring rule in either list is enough to turn on scoring for the level.
                if(rule.AllowsScoring())
                    scoreRules = true;

                if(rule.ShowsPoints())
                    showsPoints = true;
            }

            foreach(var rule in loseRules) {
                rule.Initialize(stats);

                if(rule.AllowsScoring())
                    scoreRules = true;

                if(rule.ShowsPoints())
                    showsPoints = true;
            }

            // Taken after the rules are set up; the countdown in Update runs from this moment.
            initTime = Time.time;
        }

        public void Clear() {
            // Makes new stats and lists so the checks run safely before InitializeWithRules.
            stats = new Stats();
            winRules = new List<Rule>();
            loseRules = new List<Rule>();
        }

        private void Update() {
            // Runs each frame even without a time rule; maxTime then stays at its cleared value
            // and the result goes negative.
            stats.remainingTime = stats.maxTime - (Time.time - initTime);
        }

        /// <summary>
        /// Win if any single win rule is met; an empty list never wins.
        /// </summary>
        public bool CheckWinRules() {

            foreach(var rule in winRules) {
                if(rule.CheckRule(stats)) {
                    return true;
                }
            }

            return false;
        }

        public bool CheckLoseRules() {

            foreach(var rule in loseRules) {
                if(rule.CheckRule(stats)) {
                    return true;
                }
            }

            return false;
        }

        public bool HasScoreRules() {
            return scoreRules;
        }

        /// <summary>
        /// This way we can send the current stats to the gameplay interface - connector is hiding the display methods
        /// from the rule classes.
        /// </summary>
        public void ApplyRulesToGameplayConnector(GameplayStateConnector connector) {
            // Each rule draws its own piece of the interface, win rules first, then lose rules.
            foreach(var rule in winRules) {
                rule.ApplyStatsToConnector(stats, connector);
            }

            foreach(var rule in loseRules) {
                rule.ApplyStatsToConnector(stats, connector);
            }
        }

        public bool ShowsPoints() {
            return showsPoints;
        }

        // Each lose rule might have it's own description (i.e. OUT OF TIME).
        public string GetLoseDescription() {
            // Shows the first met lose rule in list order; empty when none is met.
            foreach(var rule in loseRules) {
                if(rule.CheckRule(stats)) {
                    return rule.GetLoseDescription();
                }
            }

            return string.Empty;
        }
    }
}
