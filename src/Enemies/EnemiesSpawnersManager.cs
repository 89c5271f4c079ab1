/*
 * Each added configuration becomes a SpawningInfo that records when it was added; FixedUpdate
 * evaluates its curve at the elapsed time and spawns whenever the resulting interval has passed.
 * Adding a configuration also updates the rules' remaining-target count. Init must run before any
 * configuration is added, since it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Managers;
using Gameplay.Rules;

namespace Gameplay.Enemies
{
    /// <summary>
    /// Spawns spawnOnStart enemies per configuration at once, then, when it has a spawning curve,
    /// keeps spawning at the rate given by that curve.
    /// </summary>
    public class EnemiesSpawnersManager : Manager
    {
        private class SpawningInfo
        {
            public EnemiesSpawnConfiguration configuration;
            public float lastSpawnTime;
            public float startTime;
        }

        private List<SpawningInfo> spawningInfos;
        private RulesManager rulesManager;

        public override void Init()
        {
            spawningInfos = new List<SpawningInfo>();

            rulesManager = Manager.Get<RulesManager>();

            Debug.Log(spawningInfos);
            Debug.Log(rulesManager);
        }

        /// <summary>
        /// Stops future curve spawns; enemies already spawned and the remaining-target count are
        /// left as they are.
        /// </summary>
        public void Clear()
        {
            spawningInfos.Clear();
        }

        public void AddSpawnConfiguration(EnemiesSpawnConfiguration configuration)
        {
            SpawningInfo info = new SpawningInfo()
            {
                configuration = configuration,
                lastSpawnTime = Time.time,
                startTime = Time.time
            };

            spawningInfos.Add(info);

            for (uint i = 0; i < configuration.spawnOnStart; i++)
            {
                Spawn(info);
            }

            if (configuration.hasSpawningCurve)
            {
                // Any curve configuration overwrites the count with 9999, while each non-curve one
                // adds its spawnOnStart; a non-curve configuration added after a curve one adds on
                // top of 9999.
                rulesManager.stats.remainingTargets = 9999; //infinite number of targets, so use just big enough number
            } else
            {
                rulesManager.stats.remainingTargets += (int)configuration.spawnOnStart; //each spawned target subtracts from remainingTargets
            }
        }

        void FixedUpdate()
        {
            foreach (SpawningInfo info in spawningInfos)
            {
                if (!info.configuration.hasSpawningCurve)
                {
                    continue;
                }
                float spawnsPerSecond = info.configuration.spawningCurve.Evaluate(Time.time - info.startTime);
                // Epsilon keeps a zero or negative rate from dividing by zero and just yields a
                // huge interval. E.g. a rate of 2 gives 0.5 seconds, and at most one spawn happens
                // per configuration per step.
                float interval = 1 / Mathf.Max(spawnsPerSecond, Mathf.Epsilon);

                if (Time.time > info.lastSpawnTime + interval)
                {
                    Spawn(info);
                    info.lastSpawnTime = Time.time;
                }
            }
        }

        private void Spawn(SpawningInfo info)
        {
            Enemy enemyPrefab = info.configuration.enemyConfiguration.GetRandomEnemy();
            Movements.EnemyMovement movement = info.configuration.enemyConfiguration.GetRandomMovement();

            // Spawns the prefab at the origin with no rotation, then hands it the chosen movement.
            Enemy enemy = enemyPrefab.gameObject.Spawn(Vector3.zero, Quaternion.identity).GetComponent<Enemy>();
            enemy.AssignAndInitializeMovement(movement);
        }
    }
}
