/*
 * Lets a prefab be spawned as prefab.Spawn(position, rotation), which only forwards to
 * Object.Instantiate.
 */
using UnityEngine;

namespace Common.Managers
{
    public static class SpawnExtensions
    {
        public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return Object.Instantiate(prefab, position, rotation);
        }
    }
}
