/*
 * Holds the inspector-assigned pools of enemy prefabs and movement prefabs for one spawn setup,
 * and hands out a random entry from each. Run AssertProperlyConfigurated first, because the
 * pickers index the arrays without checking for null or empty.
 */
using UnityEngine;
using System;
using Gameplay.Enemies.Movements;

namespace Gameplay.Enemies
{
    public class EnemyConfiguration : MonoBehaviour
    {
        public Enemy[] enemies;
        public EnemyMovement[] movements; 

        public Enemy GetRandomEnemy()
        {
            // Random.Range with int arguments excludes the upper bound, so indices run from 0 to
            // Length-1 and every entry is equally likely.
            return enemies[UnityEngine.Random.Range(0, enemies.Length)];
        }

        public EnemyMovement GetRandomMovement()
        {
            return movements[UnityEngine.Random.Range(0, movements.Length)];
        }

        public void AssertProperlyConfigurated()
        {
            if (null == enemies || 0 == enemies.Length ||
                null == movements || 0 == movements.Length)
            {
                throw new Exception(gameObject.name + " enemy configuration is missing enemies or movements!");
            }

            foreach (var enemy in enemies)
            {
                if (enemy == null)
                {
                    throw new Exception(gameObject.name + ": one of enemies in enemy configuration is not assigned!");
                }
            }

            foreach (var movement in movements)
            {
                if (movement == null)
                {
                    throw new Exception(gameObject.name + ": one of movements in enemy configuration is not assigned!");
                }
            }
        }
    }
}
