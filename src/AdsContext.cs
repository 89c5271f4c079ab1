/*
 * Classifies the current state object into a fixed set of ad contexts and turns that context into
 * a lowercase text id, so callers can go straight from a state to an id through StateToStringId.
 */
using UnityEngine;
using Common.Managers.States;
using State = Common.Managers.States.State;

namespace Gameplay {
    public class AdsContext
    {

        public enum ContextType
        {
            UNDEFINED, CHOOSELEVEL, DISPLAYRULES, FAILURE, GAMEPLAY, PAUSE, SUCCESS, TITLE
        }

        /// <summary>
        /// Compares exact runtime types one by one, so a subclass of a listed state, or any other
        /// state, falls through to UNDEFINED; a null state throws on GetType.
        /// </summary>
        public static ContextType StateToContextType(State state)
        {
            if (state.GetType() == typeof(Gameplay.States.ChooseLevelState))
            {
                return ContextType.CHOOSELEVEL;
            }
            if (state.GetType() == typeof(Gameplay.States.DisplayRulesState))
            {
                return ContextType.DISPLAYRULES;
            }
            if (state.GetType() == typeof(Gameplay.States.FailureState))
            {
                return ContextType.FAILURE;
            }
            if (state.GetType() == typeof(Gameplay.States.GameplayState))
            {
                return ContextType.GAMEPLAY;
            }
            if (state.GetType() == typeof(Gameplay.States.PauseState))
            {
                return ContextType.PAUSE;
            }
            if (state.GetType() == typeof(Gameplay.States.SuccessState))
            {
                return ContextType.SUCCESS;
            }
            if (state.GetType() == typeof(Gameplay.States.TitleState))
            {
                return ContextType.TITLE;
            }
            return ContextType.UNDEFINED;
        }

        /// <summary>
        /// Uses the enum member's name, e.g. CHOOSELEVEL becomes "chooselevel" and UNDEFINED
        /// becomes "undefined".
        /// </summary>
        public static string ContextTypeToStringId(ContextType contextType)
        {
            return contextType.ToString().ToLowerInvariant();
        }

        public static string StateToStringId(State state)
        {
            ContextType contextType = StateToContextType(state);
            return ContextTypeToStringId(contextType);
        }

    }
}
