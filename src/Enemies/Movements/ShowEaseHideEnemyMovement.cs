/*
 * Eases an enemy along one path and ends its movement when the agent stops. stopAtEnd is set on
 * the new agent, and each update stops the movement once the agent reports stopped, which makes
 * HasEnded true.
 */
using Common.Utils;
using Gameplay.Enemies;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class ShowEaseHideEnemyMovement : EaseBetweenPointsEnemyMovement
    {
        public override void InitMovement(Enemy enemy)
        {
            base.InitMovement(enemy);
            EasedPathAgent agent;
            if (enemyAgents.TryGetValue(enemy, out agent))
            {
                agent.stopAtEnd = true;
            }
        }

        public override void UpdateMovement(Enemy enemy)
        {
            base.UpdateMovement(enemy);
            EasedPathAgent agent;
            if (enemyAgents.TryGetValue(enemy, out agent))
            {
                if (agent.stopped)
                {
                    StopMovement(enemy);
                }
            }
        }
    }
}
