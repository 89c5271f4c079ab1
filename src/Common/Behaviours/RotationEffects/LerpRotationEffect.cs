using System;
using UnityEngine;

namespace Common.Behaviours.RotationEffects
{
    /// <summary>
    /// Turns from its current rotation toward target, covering speed times the elapsed time of
    /// the remaining angle at each evaluation.
    /// </summary>
    [Serializable]
    public class LerpRotationEffect : RotationEffect
    {
        public Quaternion target = Quaternion.identity;
        public float speed = 5f;

        private Quaternion current;
        private float lastTime;
        private bool started;

        public override Quaternion GetCurrentRotation()
        {
            if (!started)
            {
                started = true;
                current = target;
            }
            else
            {
                current = Quaternion.Slerp(current, target, speed * (Time.time - lastTime));
            }

            lastTime = Time.time;
            return current;
        }
    }
}
