/*
 * Runs one enemy's lifecycle. Each time the enemy is enabled, it resets hit points, runs the spawn
 * hook, sizes a bounding sphere from its child renderers and can turn to face away from the
 * camera. A movement taken from MovementsManager advances every physics step until it reports its
 * end, and then the enemy disposes itself. Hits lower hit points, and at zero the enemy stops
 * moving and can be knocked back by a new rigidbody. Points for a hit fall off with its distance
 * from bestTargetTransform, measured against the sphere radius.
 */
using Common.Managers;
using Gameplay.Enemies.Movements;
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay.Enemies
{
    /// <summary>
    /// Base class for all enemies.
    /// </summary>
    /// <remarks>
    /// When the movement ends, we dispose of the enemy automatically, since most (maybe all) enemies will probably do not require further logic.
    /// </remarks>
    public class Enemy : MonoBehaviour
    {
        public uint maxHp = 1;
        public Transform bestTargetTransform;
        public bool lookAtCameraBack;
        public bool addRigidbodyOnDeath;

        /// <summary>
        /// This value is reset to maxHp on every enable. If maxHp is 0, the enemy starts dead and
        /// GotHit ignores every hit.
        /// </summary>
        private uint hp;
        private EnemyMovement movement;

        /// <summary>
        /// The radius starts at 1 and only grows, so it stays at least 1 even with no renderers,
        /// which keeps the division in GetPointsForHitIn from using zero.
        /// </summary>
        private float boundingSphereRadius = 1;


        protected virtual void OnSpawn() { }
        protected virtual void OnHit() { }
        protected virtual void OnPathEnd()
        {
            Dispose();
        }

        private void OnEnable()
        {
            hp = maxHp;

            OnSpawn();

            CalculateBoundingSphereRadius();

            if (lookAtCameraBack)
            {
                transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
            }
        }

        private void CalculateBoundingSphereRadius()
        {
            var renderers = gameObject.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                // The distance from the renderer's pivot to its bounds' max corner approximates
                // how far that mesh extends.
                var radius = (renderer.bounds.max - renderer.transform.position).magnitude;
                boundingSphereRadius = Mathf.Max(boundingSphereRadius, radius);
            }
        }

        public void AssignAndInitializeMovement(EnemyMovement movementInPrefab)
        {
            // The enemy moves only after this is called, because FixedUpdate does nothing while
            // movement is null.
            movement = Manager.Get<MovementsManager>().GetInstantiatedMovement(movementInPrefab);
            movement.InitMovement(this);
        }


        public void GotHit(Vector3 hitPoint, Vector3 hitDir)
        {
            // This guard keeps hp from decrementing past 0, which would wrap the uint to
            // uint.MaxValue.
            if (isDead)
            {
                return;
            }
            hp--;

            OnHit();

            if (isDead)
            {
                if (movement != null)
                {
                    movement.StopMovement(this);
                    // Clearing movement stops FixedUpdate from advancing it, so a dead enemy never
                    // reaches OnPathEnd.
                    movement = null;
                }

                if (addRigidbodyOnDeath)
                {
                    AddRigidbody(hitPoint, hitDir);
                }
            }
        }

        private void AddRigidbody(Vector3 hitPoint, Vector3 hitDir)
        {
            var rb = gameObject.AddComponent<Rigidbody>();
            rb.AddForceAtPosition(hitDir * GlobalConfig.get.enemyKnockoffPower, hitPoint, ForceMode.Impulse);
        }

        /// <summary>
        /// Calculates the score for a hit between the given pos and the enemy.
        /// </summary>
        public int GetPointsForHitIn(Vector3 hitPoint)
        {
            var distance = Vector3.Distance(hitPoint, bestTargetTransform.position);

            // For example, with radius 2 and distance 0.5 this gives 1 - 0.25 = 0.75. A hit
            // farther away than the radius gives a negative value before the curve is applied.
            var percentile = 1 - distance / boundingSphereRadius;
            percentile = GlobalConfig.get.bestTargetPointsCurve.Evaluate(percentile);

            return Mathf.CeilToInt(GlobalConfig.get.bestTargetPoints * percentile);
        }

        private void FixedUpdate()
        {
            if (movement != null)
            {
                movement.UpdateMovement(this);

                // The movement is stopped and cleared before OnPathEnd runs, so the end is handled
                // only once.
                if (movement.HasEnded(this))
                {
                    movement.StopMovement(this);
                    movement = null;
                    OnPathEnd();
                }
            }
        }

        public virtual void Dispose()
        {
            Destroy(gameObject);
            // Every disposal lowers the count of remaining targets in the rules stats, whether the
            // enemy reached the end of its path or was disposed by other code.
            Manager.Get<RulesManager>().stats.remainingTargets--;
        }

        public bool isDead
        {
            get
            {
                return hp == 0;
            }
        }
    }
}
