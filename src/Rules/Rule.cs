namespace Gameplay.Rules {
    /// <summary>
    /// The interface of level rules (game rules like: get 500 points, get 8000 kills, out of time etc.).
    /// </summary>
    public abstract class Rule {
        /// <summary>
        /// Not assigned in this base class; the methods get stats passed in instead.
        /// </summary>
        protected Stats stats;
        /// <summary>
        /// Called after all Rule instances are created. Should initialize the given stats with the proper values.
        /// </summary>
        /// <param name="stats">Stats.</param>
        public abstract void Initialize(Stats stats);
        /// <summary>
        /// Checks the current stats if this rule should show up.
        /// </summary>
        /// <param name="stats">Stats.</param>
        public abstract bool CheckRule(Stats stats);
        /// <summary>
        /// This way we can send the current stats to the gameplay interface - connector is hiding the display methods
        /// from the rule classes.
        /// </summary>
        /// <param name="stats">Stats.</param>
        /// <param name="connector">Connector.</param>
        public abstract void ApplyStatsToConnector(Stats stats, Gameplay.States.GameplayStateConnector connector);
        /// <summary>
        /// Each rule dictates, whether the gameplay should end up with scores or without them.
        /// In local gameplay - if one list of win/lose rules is without scoring, local ranking will not be created.
        /// </summary>
        /// <returns><c>true</c>, if scores is allowed, <c>false</c> otherwise.</returns>
        public abstract bool AllowsScoring();
        /// <summary>
        /// Each rule dictates, whether it shows points in the gameplay panel.
        /// </summary>
        /// <returns><c>true</c>, if points are displayed, <c>false</c> otherwise.</returns>
        public abstract bool ShowsPoints();
        /// <summary>
        /// Should return the description of the win rule for tutorial popup (like: Get 500 points).
        /// </summary>
        /// <returns>The tutorial description.</returns>
        public abstract string GetTutorialDescription();
        /// <summary>
        /// When lose - description of the reason will be shown.
        /// </summary>
        /// <returns></returns>
        public abstract string GetLoseDescription();

        // We need the correct path to the icon in Resources folder.
        public string GetPathToIcon() {
            // Icon file must be named exactly like the concrete rule class, e.g. Rules/DieRule.
            return "Rules/" + GetType().Name;
        }
    }
}
