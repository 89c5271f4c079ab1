using System;
using Common.Utils;
using UnityEngine;

namespace Common.Behaviours.RotationEffects
{
    /// <summary>
    /// A kick upward about the X axis by angle degrees that eases back to no rotation over
    /// duration seconds.
    /// </summary>
    [Serializable]
    public class ShakeRotationModifier : RotationEffect
    {
        public float duration = 0.2f;
        public float angle = 2f;

        private float shakeStartTime;
        private bool shaking;

        public void StartShake()
        {
            shakeStartTime = Time.time;
            shaking = true;
        }

        public override Quaternion GetCurrentRotation()
        {
            if (!shaking)
            {
                return Quaternion.identity;
            }

            float progress = (Time.time - shakeStartTime) / duration;
            if (progress >= 1f)
            {
                shaking = false;
                return Quaternion.identity;
            }

            return Quaternion.Euler(-Easing.Ease(EaseType.OutQuad, angle, 0f, progress), 0f, 0f);
        }
    }
}
