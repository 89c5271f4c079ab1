using System;
using Gameplay.States;

namespace Gameplay.Rules {
    /// <summary>
    /// The game rule - don't run out of ammo while not growing the stage.
    /// </summary>
    [Serializable]
    public class OutOfAmmoRule : Rule {
        /// <summary>
        /// How many bullets player has in magazine.
        /// </summary>
        public uint ammo = 5;

        public override void Initialize(Stats stats) {
            // The uint is cast to int for stats; remaining starts full.
            stats.remainingAmmo = stats.maxAmmo = (int)ammo;
        }

        public override bool CheckRule(Stats stats) {
            // Met when the last bullet is used, whether or not it hit.
            return stats.remainingAmmo <= 0;
        }

        public override void ApplyStatsToConnector(Stats stats, GameplayStateConnector connector) {
            connector.ShowAmmo(stats.remainingAmmo, stats.maxAmmo);
        }

        public override bool AllowsScoring() {
            return false;
        }

        public override bool ShowsPoints() {
            return false;
        }

        public override string GetTutorialDescription() {
            return "You have " + ammo + " bullets";
        }

        public override string GetLoseDescription() {
            return "OUT OF AMMO";
        }
    }
}
