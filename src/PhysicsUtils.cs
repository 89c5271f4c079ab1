/*
 * Snaps a position to the Terrain layer by casting a ray down from 999 units above it; for
 * example, (5, 0, 5) casts from (5, 999, 5). On a miss it logs a warning and returns the input
 * unchanged.
 */
using UnityEngine;

namespace Gameplay
{
    public static class PhysicsUtils
    {
        public static Vector3 FindGroundAtPos(Vector3 pos)
        {
            RaycastHit hitInfo;
            LayerMask mask = LayerMask.GetMask("Terrain");
            if (!Physics.Raycast(pos + Vector3.up * 999.0f,
                                 Vector3.down,
                                 out hitInfo,
                                 float.MaxValue,
                                 mask))
            {
                Debug.LogWarning("Couldn't raycast ground pos... Probably something tried to be spawned outside of the terrain!");
                return pos;
            }

            return hitInfo.point;
        }
    }
}
