/*
 * Base for movements that hand out paths. Init converts each authored path from this object's
 * local space into world points snapped to the terrain, then sets up the enumerator that
 * GetNextPath advances. The conversion happens once, so moving the object later leaves the stored
 * paths where they were.
 */
using Gameplay.Enemies;
using System.Collections.Generic;
using UnityEngine;
using Common.Utils;

namespace Gameplay.Enemies.Movements
{
    public abstract class PathsEnemyMovement : EnemyMovement
    {
        public enum Mode
        {
            QUEUED_PATHS,
            RANDOM_PATHS
        }

        public List<Path> paths = new List<Path> { new Path() };
        public Mode mode;
        private List<Path> worldPaths = new List<Path>();
        private IEnumerator<Path> pathsEnumerator;

        public override void Init()
        {
            CalculateWorldCoords();
            PrepareEnumerator();
        }

        private void CalculateWorldCoords()
        {
            foreach (var path in this.paths)
            {
                var worldPath = new Path();
                // A new Path starts with one origin point; clearing it keeps that point out of the
                // converted path.
                worldPath.points.Clear();
                for (int i = 0; i < path.points.Count; i++)
                {
                    worldPath.points.Add(LocalToWorldGroundPos(path.points[i]));
                }
                this.worldPaths.Add(worldPath);
            }
        }

        private Vector3 LocalToWorldGroundPos(Vector3 localPoint)
        {
            Vector3 worldPoint = transform.TransformPoint(localPoint);
            return PhysicsUtils.FindGroundAtPos(worldPoint);
        }

        private void PrepareEnumerator()
        {
            if (this.mode == Mode.QUEUED_PATHS)
            {
                pathsEnumerator = Common.Utils.Enumerators.Loop(this.worldPaths);
            }
            else if (this.mode == Mode.RANDOM_PATHS)
            {
                this.pathsEnumerator = Common.Utils.Enumerators.RandomButNotPrevious(this.worldPaths);
            }
        }

        /// <summary>
        /// Requires Init first. Each call moves the enumerator on, so consecutive enemies get
        /// successive paths.
        /// </summary>
        protected Path GetNextPath()
        {
            this.pathsEnumerator.MoveNext();
            return this.pathsEnumerator.Current;
        }
    }
}
