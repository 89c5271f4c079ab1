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
                case EaseType.InQuad:
                    return t * t;
                case EaseType.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case EaseType.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case EaseType.InCubic:
                    return t * t * t;
                case EaseType.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case EaseType.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case EaseType.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case EaseType.OutSine:
                    return Mathf.Sin(t * Mathf.PI / 2f);
                case EaseType.InOutSine:
                    return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
                case EaseType.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case EaseType.OutBack:
                    return 1f - Evaluate(EaseType.InBack, 1f - t);
                case EaseType.InOutBack:
                    return t < 0.5f
                        ? Evaluate(EaseType.InBack, 2f * t) / 2f
                        : 1f - Evaluate(EaseType.InBack, 2f - 2f * t) / 2f;
                case EaseType.InElastic:
                    return 1f - Evaluate(EaseType.OutElastic, 1f - t);
                case EaseType.OutElastic:
                    if (t == 0f || t == 1f)
                    {
                        return t;
                    }
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
                case EaseType.OutBounce:
                    return OutBounce(t);
                default:
                    return t;
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;

            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
