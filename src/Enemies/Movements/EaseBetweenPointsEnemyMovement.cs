/*
 * Moves enemies along paths by attaching an EasedPathAgent to each enemy, set with this movement's
 * speed, ease type and next path. The agent does the per-frame work, so UpdateMovement is empty.
 * An enemy counts as ended only after StopMovement destroys its agent and drops its entry.
 */
using Common.Utils;
using Gameplay.Enemies;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class EaseBetweenPointsEnemyMovement : PathsEnemyMovement
    {
        public float speed = 1.0f;
        public EaseType easeType;
        protected Dictionary<Enemy, EasedPathAgent> enemyAgents = new Dictionary<Enemy, EasedPathAgent>();

        public override void InitMovement(Enemy enemy)
        {
            // A second InitMovement for an enemy that is already registered only logs a warning
            // and keeps the first agent.
            if (enemyAgents.ContainsKey(enemy))
            {
                UnityEngine.Debug.LogWarning("Something's wrong. Enemy " + enemy.gameObject.name + " has already been registered in " + gameObject.name);
                return;
            }
            var agent = enemy.gameObject.AddComponent<EasedPathAgent>();

            agent.speed = speed;
            agent.easeType = easeType;
            agent.AssignPath(GetNextPath());
            enemyAgents[enemy] = agent;
        }

        public override void UpdateMovement(Enemy enemy)
        {
        }

        public override bool HasEnded(Enemy enemy)
        {
            return !enemyAgents.ContainsKey(enemy);
        }

        public override void StopMovement(Enemy enemy)
        {
            EasedPathAgent agent;

            if (enemyAgents.TryGetValue(enemy, out agent))
            {
                UnityEngine.Object.Destroy(agent);
                enemyAgents.Remove(enemy);
            }
        }
    }
}
