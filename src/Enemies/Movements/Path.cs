/*
 * Serializable point list; a new Path holds one point at the origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    [System.Serializable]
    public class Path
    {
        public List<Vector3> points = new List<Vector3> { Vector3.zero };
    }
}
