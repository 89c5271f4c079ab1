/*
 * Interpolates between from and to along a curve picked by EaseType: Evaluate maps the progress t
 * to a factor f, and Ease returns from*(1-f)+to*f.
 */
using UnityEngine;

namespace Common.Utils
{
    public static class Easing
    {
        private const float BackOvershoot = 1.70158f;

        public static float Ease(EaseType type, float from, float to, float t, bool clamp)
        {
            if (clamp)
            {
                // Without clamping, a t outside 0 to 1 carries the result past from or past to.
                t = Mathf.Clamp01(t);
            }

            return Ease(type, from, to, t);
        }

        public static float Ease(EaseType type, float from, float to, float t)
        {
            float f = Evaluate(type, t);
            return from * (1f - f) + to * f;
        }

        private static float Evaluate(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case EaseType.InOutSine:
                    return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
                case EaseType.OutBack:
                    float u = 1f - t;
                    // Overshoots past 1 before settling: at t=0.8, u=0.2 gives
                    // 1-0.04*(2.70158*0.2-1.70158), which is about 1.046.
                    return 1f - u * u * ((BackOvershoot + 1f) * u - BackOvershoot);
                default:
                    return t;
            }
        }
    }
}
