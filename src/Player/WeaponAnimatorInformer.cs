/*
 * Animator state behaviour that, on entering or leaving its state, tells the PlayerWeaponAnimator
 * on the animator's object or a parent that shooting finished, when that event's mode is
 * SHOOT_DONE.
 */
using UnityEngine;
using System;

namespace Gameplay.Player {
    public class WeaponAnimatorInformer : StateMachineBehaviour {
        public InformMode informOnEnter;
        public InformMode informOnExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            Inform(animator, informOnEnter);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            Inform(animator, informOnExit);
        }

        private void Inform(Animator animator, InformMode mode) {
            // The lookup runs before the mode check, so a missing PlayerWeaponAnimator throws even
            // for NONE.
            var informer = animator.gameObject.GetComponentInParent<PlayerWeaponAnimator>();
            if(informer == null) {
                throw new Exception("Couldn't find PlayerWeaponAnimator!");
            }
            if(mode == InformMode.SHOOT_DONE) {
                informer.InformShootDone();
            }
        }

        public enum InformMode {
            NONE,
            SHOOT_DONE
        }
    }
}
