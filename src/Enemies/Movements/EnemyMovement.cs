/*
 * Defines what every enemy movement implements: a one-time Init per instance, then a per-enemy
 * start, update, end check and stop.
 */
using Gameplay.Enemies;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public abstract class EnemyMovement : MonoBehaviour
    {
        public abstract void Init();
        public abstract void InitMovement(Enemy enemy);
        public abstract void UpdateMovement(Enemy enemy);
        public abstract void StopMovement(Enemy enemy);
        public abstract bool HasEnded(Enemy enemy);
    }
}
