/*
 * Puts each enemy at the next start point, snapped to the terrain, and keeps it there for a random
 * span, after which HasEnded reports true; the movement itself never moves the enemy. The only
 * per-enemy state is the hide time, which StopMovement removes.
 */
using Gameplay.Enemies;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class ShowHidePointsEnemyMovement : EnemyMovement
    {
        public List<Vector3> startPoints = new List<Vector3>();
        public enum Mode
        {
            QUEUED_START_POINTS,
            RANDOM_START_POINTS
        }

        public Mode mode;
        public bool lookInDirectionOfCamera = true;
        private IEnumerator<Vector3> pointsEnumerator;

        private Dictionary<Enemy, float> enemiesHideTime = new Dictionary<Enemy, float>();

        public float visibleDurationFrom = 2.0f;
        public float visibleDurationTo = 2.0f;

        public override void Init()
        {
            if (this.mode == Mode.QUEUED_START_POINTS)
            {
                this.pointsEnumerator = Common.Utils.Enumerators.Loop(this.startPoints);
            }
            else if (this.mode == Mode.RANDOM_START_POINTS)
            {
                this.pointsEnumerator = Common.Utils.Enumerators.RandomButNotPrevious(this.startPoints);
            }
        }

        public override void InitMovement(Enemy enemy)
        {
            enemy.transform.position = GetNextStartPos();
            // Float Random.Range includes both ends. With bounds 2 and 3 at Time.time 10, the hide
            // time falls between 12 and 13; equal bounds give exactly that span.
            enemiesHideTime[enemy] = Time.time + UnityEngine.Random.Range(visibleDurationFrom, visibleDurationTo);
        }

        private Vector3 GetNextStartPos()
        {
            this.pointsEnumerator.MoveNext();
            // Start points are local to this object and are converted on every call, so moving the
            // object moves later spawns.
            return LocalToWorldGroundPos(this.pointsEnumerator.Current);
        }

        private Vector3 LocalToWorldGroundPos(Vector3 localPoint)
        {
            Vector3 worldPoint = transform.TransformPoint(localPoint);
            return PhysicsUtils.FindGroundAtPos(worldPoint);
        }

        public override void UpdateMovement(Enemy enemy)
        {

        }

        public override bool HasEnded(Enemy enemy)
        {
            float disappearTime;
            // Enemies that are unknown or already stopped also count as ended.
            return !enemiesHideTime.TryGetValue(enemy, out disappearTime) || Time.time > disappearTime;
        }

        public override void StopMovement(Enemy enemy)
        {
            if(enemiesHideTime.ContainsKey(enemy))
            {
                enemiesHideTime.Remove(enemy);
            }
        }
    }
}
