/*
 * Drives an enemy's death and exit through animator triggers: a killed enemy plays "Die" and is
 * disposed after dieAnimDuration, or, when it gets a rigidbody on death, simply stops animating;
 * reaching the path's end plays "Hide" and disposes after hideAnimDuration.
 */
using UnityEngine;
using System.Collections;
using Gameplay.Enemies.Movements;

namespace Gameplay.Enemies
{

    public class AnimatedEnemy : Enemy
    {
        /// <summary>
        /// Seconds waited after the "Hide" and "Die" triggers before Dispose; the clips' actual
        /// lengths are not read.
        /// </summary>
        public float hideAnimDuration = 1f;
        public float dieAnimDuration = 5f;

        private Animator animator;

        void Awake()
        {
            animator = gameObject.GetComponentInChildren<Animator>();

        }

        protected override void OnSpawn()
        {
            base.OnSpawn();
        }

        protected override void OnHit()
        {
            base.OnHit();

            if (isDead)
            {
                // With a rigidbody on death the animator is switched off instead, and no Dispose
                // is scheduled here.
                if (!addRigidbodyOnDeath)
                {
                    StartCoroutine(DieAndDisappear());
                } else
                {
                    Animator animator = gameObject.GetComponentInChildren<Animator>();
                    if (animator != null)
                    {
                        animator.enabled = false;
                    }
                }
                
            }
        }

        protected override void OnPathEnd()
        {
            StartCoroutine(HideAndDisappear());
        }

        private IEnumerator DieAndDisappear()
        {
            animator.SetTrigger("Die");
            yield return new WaitForSeconds(dieAnimDuration);
            Dispose();
        }

        private IEnumerator HideAndDisappear()
        {
            animator.SetTrigger("Hide");
            yield return new WaitForSeconds(hideAnimDuration);
            Dispose();
        }
    }
}
