// Stand-in for DOTween's plugins: builds the tweeners for each value type (unclamped lerp, exact end value at 1, alpha-only fades, rotations, punches, paths).
using System;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class Tweens
    {
        internal static float Lerp(float a, float b, float t)
        {
            return t == 1f ? b : a + (b - a) * t;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        internal static TweenerCore<float, float, FloatOptions> FloatTween(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, object target)
        {
            return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (current, end) => current, Lerp) { target = target };
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vector2Tween(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration, object target)
        {
            return new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, (current, end) => current, Lerp) { target = target };
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (current, end) => current, Lerp) { target = target };
        }

        internal static TweenerCore<Color, Color, ColorOptions> ColorTween(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration, object target)
        {
            return new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, (current, end) => current, Lerp) { target = target };
        }

        /// <summary>Tweens only the alpha of a color; red, green and blue stay whatever the target has.</summary>
        internal static TweenerCore<Color, Color, ColorOptions> FadeTween(DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration, object target)
        {
            Color current = getter();
            DOSetter<Color> alphaSetter = value =>
            {
                Color c = getter();
                c.a = value.a;
                setter(c);
            };
            return ColorTween(getter, alphaSetter, new Color(current.r, current.g, current.b, endAlpha), duration, target);
        }

        /// <summary>Rotation to Euler angles; RotateMode.Fast turns each axis the short way (at most 180 degrees).</summary>
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> RotationTween(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, object target)
        {
            Func<Quaternion, Vector3, Vector3> readStart = (current, end) =>
            {
                Vector3 e = current.eulerAngles;
                return new Vector3(ShortStart(e.x, end.x), ShortStart(e.y, end.y), ShortStart(e.z, end.z));
            };
            Func<Vector3, Vector3, float, Quaternion> evaluate = (start, end, t) => Quaternion.Euler(Lerp(start, end, t));
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration, readStart, evaluate) { target = target };
        }

        private static float ShortStart(float start, float end)
        {
            float delta = (end - start) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return end - delta;
        }

        /// <summary>Shakes around the start value by the punch vector (offset applies it), back exactly at the start value at the end.</summary>
        internal static TweenerCore<T, T, VectorOptions> PunchTween<T>(DOGetter<T> getter, DOSetter<T> setter, Vector3 punch, float duration, int vibrato, float elasticity, object target, Func<T, Vector3, T> offset)
        {
            int cycles = vibrato < 1 ? 1 : vibrato;
            float back = elasticity < 0f ? 0f : (elasticity > 1f ? 1f : elasticity);
            // The shake is a sine of vibrato half-waves, damped by (1 - t), and elasticity scales
            // the swings against the punch direction, while DOTween's punch moves through a series
            // of computed points instead. For example, vibrato 10 at t 0.05 gives sin(0.5π) = 1,
            // so the offset is 0.95 of the punch.
            Func<T, T, float, T> evaluate = (start, end, t) =>
            {
                if (t >= 1f || t <= 0f)
                {
                    return start;
                }
                double wave = Math.Sin(t * cycles * Math.PI);
                if (wave < 0.0)
                {
                    wave *= back;
                }
                float f = (float)(wave * (1.0 - t));
                return offset(start, new Vector3(punch.x * f, punch.y * f, punch.z * f));
            };
            TweenerCore<T, T, VectorOptions> tween = new TweenerCore<T, T, VectorOptions>(getter, setter, default(T), duration, (current, end) => current, evaluate) { target = target };
            tween.easeType = Ease.Linear;
            return tween;
        }

        internal static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        /// <summary>Moves along the path that starts at the current position and ends at the last waypoint.</summary>
        internal static TweenerCore<Vector3, Path, PathOptions> PathTween(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, float duration, object target)
        {
            TweenerCore<Vector3, Path, PathOptions> tween = new TweenerCore<Vector3, Path, PathOptions>(getter, setter, new Path(waypoints), duration, (current, end) => end.StartingAt(current), (start, end, t) => start.Evaluate(t)) { target = target };
            tween.waypointAt = (start, t) => start.WaypointIndexAt(t);
            return tween;
        }
    }
}
