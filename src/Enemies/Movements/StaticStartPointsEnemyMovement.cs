/*
 * Places each enemy at the next start point, converted from this object's local space and snapped
 * to the terrain, then leaves it there. Start points come in Loop order or from
 * RandomButNotPrevious, depending on mode, and no per-enemy state is kept.
 */
using Gameplay.Enemies;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class StaticStartPointsEnemyMovement : EnemyMovement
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
            // Init must have run, since GetNextStartPos advances the enumerator that Init creates.
            enemy.transform.position = GetNextStartPos();
        }

        private Vector3 GetNextStartPos()
        {
            this.pointsEnumerator.MoveNext();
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
            // Never ends on its own, and StopMovement has nothing to undo, so the enemy stays
            // until something outside this movement removes it.
            return false;
        }

        public override void StopMovement(Enemy enemy)
        {
        }
    }
}
