using Gameplay.Player;
using UnityEngine;

namespace Example
{
    /// <summary>The animator controllers the editor would hold as assets.</summary>
    internal static class Animators
    {
        /// <summary>
        /// The crossbow: idle, aim (drawing, short), aiming (drawn, ready to shoot), shoot (tells
        /// the weapon SHOOT_DONE when it ends) and hidden.
        /// </summary>
        public static AnimatorController Crossbow()
        {
            var c = new AnimatorController("Crossbow");
            c.AddParameter("Aim", AnimatorControllerParameterType.Bool);
            c.AddParameter("Shoot", AnimatorControllerParameterType.Bool);
            c.AddParameter("Shoot Reload", AnimatorControllerParameterType.Int, -6);
            c.AddParameter("Visible", AnimatorControllerParameterType.Bool, 1);
            c.AddParameter("Reset", AnimatorControllerParameterType.Trigger);

            c.AddState("idle", 1f);
            c.AddState("aim", 0.1f);
            c.AddState("aiming", 1f);
            c.AddState("shoot", 0.3f);
            c.AddState("hidden", 1f);
            c.defaultState = "idle";

            c.AddTransition(AnimatorController.AnyState, "hidden", false, AnimatorCondition.IfNot("Visible")).canTransitionToSelf = false;
            c.AddTransition(AnimatorController.AnyState, "idle", false, AnimatorCondition.If("Reset"));
            c.AddTransition("hidden", "idle", false, AnimatorCondition.If("Visible"));
            c.AddTransition("idle", "aim", false, AnimatorCondition.If("Aim"));
            c.AddTransition("aim", "aiming", true);
            c.AddTransition("aim", "idle", false, AnimatorCondition.IfNot("Aim"), AnimatorCondition.IfNot("Shoot"));
            // PlayerInput unaims and shoots in the same frame, so Shoot is checked before Aim.
            c.AddTransition("aiming", "shoot", false, AnimatorCondition.If("Shoot"));
            c.AddTransition("aiming", "idle", false, AnimatorCondition.IfNot("Aim"), AnimatorCondition.IfNot("Shoot"));
            c.AddTransition("shoot", "idle", true);

            var informer = ScriptableObject.CreateInstance<WeaponAnimatorInformer>();
            informer.informOnExit = WeaponAnimatorInformer.InformMode.SHOOT_DONE;
            c.AddBehaviour("shoot", informer);
            return c;
        }

        /// <summary>The close-up camera after a shot: shown while Visible.</summary>
        public static AnimatorController HitCamera()
        {
            var c = new AnimatorController("HitCamera");
            c.AddParameter("Visible", AnimatorControllerParameterType.Bool);
            c.AddState("hidden", 1f);
            c.AddState("visible", 1f);
            c.AddTransition("hidden", "visible", false, AnimatorCondition.If("Visible"));
            c.AddTransition("visible", "hidden", false, AnimatorCondition.IfNot("Visible"));
            return c;
        }

        /// <summary>A target that can fall over (Die) or drop out of sight (Hide).</summary>
        public static AnimatorController Target()
        {
            var c = new AnimatorController("Target");
            c.AddParameter("Die", AnimatorControllerParameterType.Trigger);
            c.AddParameter("Hide", AnimatorControllerParameterType.Trigger);
            c.AddState("standing", 1f);
            c.AddState("die", 1f);
            c.AddState("hide", 0.5f);
            c.AddTransition(AnimatorController.AnyState, "die", false, AnimatorCondition.If("Die"));
            c.AddTransition(AnimatorController.AnyState, "hide", false, AnimatorCondition.If("Hide"));
            return c;
        }

        /// <summary>A HUD counter that bumps when its value changes.</summary>
        public static AnimatorController Bump()
        {
            var c = new AnimatorController("Bump");
            c.AddParameter("Bump", AnimatorControllerParameterType.Trigger);
            c.AddState("idle", 1f);
            c.AddState("bump", 0.2f);
            c.AddTransition(AnimatorController.AnyState, "bump", false, AnimatorCondition.If("Bump"));
            c.AddTransition("bump", "idle", true);
            return c;
        }
    }
}
