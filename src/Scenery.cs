/*
 * Picks the player's spawn transform for a level, snaps it to the ground, and caches that choice.
 */
using UnityEngine;

namespace Gameplay {
    public class Scenery : MonoBehaviour {
        public Transform[] playerPositionTransforms;
        private Transform preparedPlayerPositionTransform;

        public Transform GetPlayerPositionTransformForLevelNo(int levelNo) {
            if(preparedPlayerPositionTransform == null) {
                PreparePlayerPositionTransform(levelNo);
            }

            return preparedPlayerPositionTransform;
        }

        private void PreparePlayerPositionTransform(int levelNo) {
            // Indexes by level modulo array length, so 3 positions and level 7 give index 1; later
            // calls return this transform whatever level they pass.
            preparedPlayerPositionTransform = playerPositionTransforms[levelNo % playerPositionTransforms.Length];
            preparedPlayerPositionTransform.position = PhysicsUtils.FindGroundAtPos(preparedPlayerPositionTransform.position);
        }
    }
}
