/*
 * Caches one scene instance per movement prefab, keyed by the prefab's component, so every request
 * for the same prefab returns the same shared object. Instances are parented under the player
 * transform given to InitializeWith. Clear destroys all of them and empties the cache.
 */
using Common.Managers;
using Gameplay.Enemies.Movements;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class MovementsManager : Manager
    {
        private Dictionary<EnemyMovement, EnemyMovement> enemyMovements;
        private Transform playerTransform;

        public override void Init()
        {
            enemyMovements = new Dictionary<EnemyMovement, EnemyMovement>();
        }

        public void InitializeWith(Transform playerTransform)
        {
            this.playerTransform = playerTransform;
        }

        public void Clear()
        {
            foreach (var movement in enemyMovements.Values)
            {
                Object.Destroy(movement.gameObject);
            }

            enemyMovements.Clear();
        }

        public EnemyMovement GetInstantiatedMovement(EnemyMovement movementInPrefab)
        {
            EnemyMovement instanceFromDict;
            if (enemyMovements.TryGetValue(movementInPrefab, out instanceFromDict))
            {
                return instanceFromDict;
            }

            InstantiateMovement(movementInPrefab);
            return enemyMovements[movementInPrefab];
        }

        private void InstantiateMovement(EnemyMovement movementInPrefab)
        {
            var instance = GameObject.Instantiate(movementInPrefab.gameObject);
            // Passing false keeps the prefab's local offsets relative to the player. Parenting
            // happens before Init, so movements that convert local points to world space use the
            // player-relative position.
            instance.transform.SetParent(playerTransform, false);
            var instanceMovement = instance.GetComponent<EnemyMovement>();
            instanceMovement.Init();
            enemyMovements[movementInPrefab] = instanceMovement;
        }
    }
}
