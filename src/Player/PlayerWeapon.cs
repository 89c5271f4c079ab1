/*
 * Steers a weapon's local rotation toward a clamped target. RotateFor and the delayed
 * WaitAndRotateToStart only set targetEuler through RotateTo, and Update then eases
 * weaponTransform toward it each frame. Awake requires an "arrowSpawn" child and throws without
 * one. The factor getters read the actual rotation, not the target.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Gameplay.Player {
    public class PlayerWeapon : MonoBehaviour {
        public Transform weaponTransform;
        public Transform arrowSpawnTransform { get; private set; }
        private Vector3 targetEuler;

        [Header("Rotation bounds for rotating weapon")]
        public Vector2 minWeaponRotation = new Vector2(-30, -30);
        public Vector2 maxWeaponRotation = new Vector2(30, 30);

        void Awake() {
            arrowSpawnTransform = transform.FindChildRecursively("arrowSpawn");

            if(arrowSpawnTransform == null) {
                throw new Exception("Couldn't find arrowBONE child in weapon!");
            }
        }

        void Update() {
            if(weaponTransform != null)
                UpdateCurrentRotation();
        }

        private void UpdateCurrentRotation() {
            var euler = weaponTransform.localEulerAngles;
            // The step is the remaining angle times deltaTime and the smoothing speed, so motion
            // slows near the target: 20° left, 0.02 s and speed 5 give a 2° step.
            var delta = new Vector2(Mathf.Abs(Mathf.DeltaAngle(euler.x, targetEuler.x)), Mathf.Abs(Mathf.DeltaAngle(euler.y, targetEuler.y)));
            delta *= Time.deltaTime * GlobalConfig.get.weaponSmoothSpeed;
            euler.x = Mathf.MoveTowardsAngle(euler.x, targetEuler.x, delta.x);
            euler.y = Mathf.MoveTowardsAngle(euler.y, targetEuler.y, delta.y);
            weaponTransform.localEulerAngles = euler;
        }

        public void RotateFor(Vector2 pixelDiff) {
            // Vertical pixel movement pitches, inverted, and horizontal movement yaws; the offset
            // is added to the current rotation, not the pending target.
            Vector3 diff = new Vector3(-pixelDiff.y, pixelDiff.x, 0);
            RotateTo(weaponTransform.localEulerAngles + diff);
        }

        public void WaitAndRotateToStart() {
            StartCoroutine(WaitAndRotateToStartCoroutine(0.5f));
        }

        private IEnumerator WaitAndRotateToStartCoroutine(float delay) {
            yield return new WaitForSeconds(delay);
            RotateTo(Vector3.zero);
        }

        private void RotateTo(Vector3 euler) {
            euler.x = ClampAngle(euler.x, minWeaponRotation.x, maxWeaponRotation.x);
            euler.y = ClampAngle(euler.y, minWeaponRotation.y, maxWeaponRotation.y);
            targetEuler = euler;
        }

        /// <summary>
        /// Maps into -180..180 before clamping and back into 0..360 after, so bounds may be
        /// negative: 350 becomes -10 and returns 350, while 200 becomes -160, clamps to -30 and
        /// returns 330.
        /// </summary>
        private float ClampAngle(float angle, float from, float to) {
            if (angle > 180F)
                angle -= 360F;
            angle = Mathf.Clamp(angle, from, to);
            if (angle < 0F)
                angle = 360F + angle;
            return angle;
        }

        /// <summary>
        /// Divides by the bound on the angle's own side: -15° with a -30 minimum gives -0.5.
        /// </summary>
        public float GetCurrentXRotationFactor() {
            var angle = Mathf.DeltaAngle(0, weaponTransform.localEulerAngles.x);
            return angle / Mathf.Abs(angle < 0 ? minWeaponRotation.x : maxWeaponRotation.x);
        }

        public float GetCurrentYRotationFactor() {
            var angle = Mathf.DeltaAngle(0, weaponTransform.localEulerAngles.y);
            return angle / Mathf.Abs(angle < 0 ? minWeaponRotation.y : maxWeaponRotation.y);
        }
    }
}
