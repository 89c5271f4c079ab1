/*
 * Describes one enemy spawn source: how many enemies to spawn at once, and an optional curve of
 * spawns per second over time.
 */
using UnityEngine;

namespace Gameplay.Enemies
{
    [System.Serializable]
    public class EnemiesSpawnConfiguration
    {
        public bool hasSpawningCurve;
        /// <summary>
        /// Defaults to a flat zero rate from 0 to 10 seconds.
        /// </summary>
        public AnimationCurve spawningCurve = AnimationCurve.Linear(0f, 0f, 10f, 0f);
        public EnemyConfiguration enemyConfiguration;
        public uint spawnOnStart;

        public void AssertProperlyConfigurated()
        {
            if (spawningCurve == null || enemyConfiguration == null)
            {
                throw new System.Exception("Enemies spawn configuration is missing spawningCurve or enemyConfiguration!");
            }

            enemyConfiguration.AssertProperlyConfigurated();
        }
    }
}
