// Stand-in for DOTween's ease functions: maps a tween's elapsed fraction to its eased fraction (exactly 0 at the start, 1 at the end).
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        internal const float DefaultOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1.0) / 2.0);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    {
                        float u = 1f - t;
                        return 1f - u * u * u;
                    }
                case Ease.InOutCubic:
                    {
                        if (t < 0.5f)
                        {
                            return 4f * t * t * t;
                        }
                        float u = -2f * t + 2f;
                        return 1f - u * u * u / 2f;
                    }
                case Ease.InExpo:
                    return (float)Math.Pow(2.0, 10.0 * t - 10.0);
                case Ease.OutElastic:
                    return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return u * u * ((overshoot + 1f) * u + overshoot) + 1f;
                    }
                // Every ease not listed above falls back to the OutQuad curve here (0.75 at t
                // 0.5), while DOTween computes a distinct curve for each of its named eases.
                default:
                    {
                        float u = 1f - t;
                        return 1f - u * u;
                    }
            }
        }
    }
}
