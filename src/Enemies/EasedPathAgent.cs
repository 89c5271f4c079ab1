/*
 * Moves its transform along a path point by point: each segment is timed as distance over speed,
 * and FixedUpdate eases each axis from the segment's start point toward its end until that time
 * runs out, then starts the next segment. After the last point it either stops or wraps back to
 * the first.
 */
using UnityEngine;
using Common.Utils;

namespace Gameplay.Enemies
{
    public class EasedPathAgent: MonoBehaviour
    {
        public float speed = 1f;
        public EaseType easeType;
        public bool stopAtEnd;
        public bool stopped { get; private set; }

        private Gameplay.Enemies.Movements.Path path;
        /// <summary>
        /// Starts the first segment, from point 0 to point 1, without moving the transform there;
        /// FixedUpdate reads path, so this has to run before the first physics step.
        /// </summary>
        public void AssignPath(Gameplay.Enemies.Movements.Path path)
        {
            this.path = path;
            StartNextEase();
        }

        private float lastEaseStartTime;
        private float easeDuration;
        private int targetPathPointIndex = 0;
        private int lastTargetPathPointIndex = 0;

        void FixedUpdate()
        {
            if (stopped)
            {
                return;
            }

            if (Time.time > lastEaseStartTime + easeDuration)
            {
                StartNextEase();
            } else
            {
                UpdateCurrentEase();
            }
        }

        /// <summary>
        /// Advances the target index and wraps it, e.g. with 3 points segments go 0→1, 1→2, then
        /// 2→0; with stopAtEnd, reaching index 3 sets stopped instead. A 4-unit segment at speed 2
        /// lasts 2 seconds.
        /// </summary>
        private void StartNextEase()
        {
            lastEaseStartTime = Time.time;

            lastTargetPathPointIndex = targetPathPointIndex;

            targetPathPointIndex += 1;
            if (targetPathPointIndex >= path.points.Count)
            {
                if (stopAtEnd)
                {
                    stopped = true;
                    return;
                }

                targetPathPointIndex = targetPathPointIndex % path.points.Count;
            }

            float distance = (path.points[targetPathPointIndex] - path.points[lastTargetPathPointIndex]).magnitude;
            easeDuration = distance / speed;
        }

        private void UpdateCurrentEase()
        {
            float progress = (Time.time - lastEaseStartTime) / easeDuration;
            Vector3 pathPointPosition = path.points[lastTargetPathPointIndex];
            Vector3 nextPathPointPosition = path.points[targetPathPointIndex];

            Vector3 position = transform.position;
            // An axis already equal to the target is not recomputed.
            if (position.x != nextPathPointPosition.x)
            {
                position.x = Common.Utils.Easing.Ease(easeType, pathPointPosition.x, nextPathPointPosition.x, progress);
            }
            if (position.y != nextPathPointPosition.y)
            {
                position.y = Common.Utils.Easing.Ease(easeType, pathPointPosition.y, nextPathPointPosition.y, progress);
            }
            if (position.z != nextPathPointPosition.z)
            {
                position.z = Common.Utils.Easing.Ease(easeType, pathPointPosition.z, nextPathPointPosition.z, progress);
            }
            transform.position = position;
        }
    }
}
