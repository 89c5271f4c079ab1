/*
 * Combines several movement prefabs into one. Each enemy is given one child movement when it
 * starts, and every later call for that enemy goes to that same child. Children come from
 * MovementsManager, which keeps one instance per prefab, so a child may be shared with other users
 * of the same prefab. Init must run before InitMovement, because it builds the per-enemy map and
 * the enumerator that picks children.
 */
using Gameplay.Enemies;
using Common.Managers;
using Common.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class AccumulatedEnemyMovement : EnemyMovement
    {
        public enum Mode
        {
            QUEUED_MOVEMENTS,
            RANDOM_MOVEMENTS
        }

        public Mode mode;
        public List<EnemyMovement> accumulatedMovements = new List<EnemyMovement>();
        private List<EnemyMovement> instantiatedAccumulatedMovements = new List<EnemyMovement>();

        /// <summary>
        /// Maps each enemy to the child chosen for it. UpdateMovement, HasEnded and StopMovement
        /// look the enemy up here, so InitMovement must have run for that enemy first.
        /// </summary>
        private Dictionary<Enemy, EnemyMovement> enemyToMovement;
        private IEnumerator<EnemyMovement> movementsEnumerator;

        public override void Init()
        {
            enemyToMovement = new Dictionary<Enemy, EnemyMovement>();

            PrepareMovements();
            PrepareEnumerator();
        }

        private void PrepareMovements()
        {
            var movementsManager = Manager.Get<MovementsManager>();

            foreach (var accumulatedMovement in accumulatedMovements)
            {
                instantiatedAccumulatedMovements.Add(movementsManager.GetInstantiatedMovement(accumulatedMovement));
            }
        }

        private void PrepareEnumerator()
        {
            if (mode == Mode.QUEUED_MOVEMENTS)
            {
                movementsEnumerator = Common.Utils.Enumerators.Loop(instantiatedAccumulatedMovements);
            }
            else if (mode == Mode.RANDOM_MOVEMENTS)
            {
                movementsEnumerator = Common.Utils.Enumerators.RandomButNotPrevious(instantiatedAccumulatedMovements);
            }
        }

        public override void InitMovement(Enemy enemy)
        {
            // Advances the enumerator that PrepareEnumerator picked by mode: Loop order in queued
            // mode, RandomButNotPrevious in random mode.
            movementsEnumerator.MoveNext();
            var chosenMovement = movementsEnumerator.Current;
            enemyToMovement[enemy] = chosenMovement;
            chosenMovement.InitMovement(enemy);
        }

        public override void UpdateMovement(Enemy enemy)
        {
            enemyToMovement[enemy].UpdateMovement(enemy);
        }

        public override bool HasEnded(Enemy enemy)
        {
            return enemyToMovement[enemy].HasEnded(enemy);
        }

        public override void StopMovement(Enemy enemy)
        {
            enemyToMovement[enemy].StopMovement(enemy);
            // Removing the entry after the child stops means a later InitMovement for the same
            // enemy picks a new child.
            enemyToMovement.Remove(enemy);
        }
    }
}
