/*
 * Drives enemies along paths with a NavMeshAgent added to each enemy. The enemy is placed on the
 * path's first point, and the agent is sent to each later point in turn. NavInfo keeps each
 * enemy's agent, path and target index. The movement ends for an enemy only when StopMovement
 * removes its entry, which happens on its own after the last point only when disposeOnArrive is
 * set.
 */
using Gameplay.Enemies;
using System.Collections.Generic;
using UnityEngine;
using Common.Utils;

namespace Gameplay.Enemies.Movements
{
    public class NavMeshEnemyMovement : PathsEnemyMovement
    {
        public float speed = 1.0f;

        public bool disposeOnArrive = false;

        private Dictionary<Enemy, NavInfo> enemyInfos = new Dictionary<Enemy, NavInfo>();

        public override void InitMovement(Enemy enemy)
        {
            if (enemyInfos.ContainsKey(enemy))
            {
                UnityEngine.Debug.LogWarning("Something's wrong. Enemy " + enemy.gameObject.name + " has already been registered in " + gameObject.name);
                return;
            }
            var info = new NavInfo();
            info.path = GetNextPath();
            // A one-point path, such as the default, targets its only point, so the enemy has
            // arrived at once.
            enemy.transform.position = info.path.points[0];
            info.agent = enemy.gameObject.AddComponent<NavMeshAgent>();
            info.agent.speed = speed;
            // Starts at the second point when there is one: three points give index 1, and a
            // single point gives index 0.
            info.targetPointIndex = Mathf.Min(1, info.path.points.Count - 1);
            info.agent.SetDestination(info.path.points[info.targetPointIndex]);
            enemyInfos[enemy] = info;
        }

        public override void UpdateMovement(Enemy enemy)
        {
            var info = enemyInfos[enemy];

            // Check if we've reached the destination
            if (!info.agent.pathPending)
            {
                // Arrival counts at under 0.1 units. Past the last point without disposeOnArrive,
                // the index keeps rising on later frames while the agent stays at the end, and the
                // enemy never ends on its own.
                if (info.agent.remainingDistance < 0.1f)
                {
                    info.targetPointIndex++;
                    if (info.targetPointIndex < info.path.points.Count)
                    {
                        info.agent.SetDestination(info.path.points[info.targetPointIndex]);
                    }
                    else if (disposeOnArrive)
                    {
                        StopMovement(enemy);
                    }
                }
            }
        }

        public override bool HasEnded(Enemy enemy)
        {
            return !enemyInfos.ContainsKey(enemy);
        }

        public override void StopMovement(Enemy enemy)
        {
            NavInfo info;
            if (enemyInfos.TryGetValue(enemy, out info))
            {
                if (info.agent != null)
                {
                    Object.Destroy(info.agent);
                }
                enemyInfos.Remove(enemy);
            }
        }

        private class NavInfo
        {
            public NavMeshAgent agent;
            public Path path;
            public int targetPointIndex = 0;
        }
    }
}
