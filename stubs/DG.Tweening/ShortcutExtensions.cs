// Stand-in for DOTween's ShortcutExtensions: Transform tweens (scale, move, rotate, punch, path) and DOKill on components.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweens.Vector3Tween(() => target.localScale, x => target.localScale = x, endValue, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector3Tween(() => target.position, x => target.position = Snap(x, snapping), endValue, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector3Tween(() => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 end = target.localPosition;
            end.y = endValue;
            return Tweens.Vector3Tween(() => target.localPosition, x =>
            {
                Vector3 p = target.localPosition;
                p.y = Tweens.Snap(x.y, snapping);
                target.localPosition = p;
            }, end, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 end = target.localPosition;
            end.z = endValue;
            return Tweens.Vector3Tween(() => target.localPosition, x =>
            {
                Vector3 p = target.localPosition;
                p.z = Tweens.Snap(x.z, snapping);
                target.localPosition = p;
            }, end, duration, target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is not passed on, so every RotateMode tweens the same way here. In DOTween,
            // modes such as FastBeyond360 or WorldAxisAdd change how the rotation is reached.
            // DOLocalRotate below drops mode in the same way.
            return Tweens.RotationTween(() => target.rotation, x => target.rotation = x, endValue, duration, target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweens.RotationTween(() => target.localRotation, x => target.localRotation = x, endValue, duration, target);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Tweens.PunchTween(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity, target,
                (start, offset) => new Vector3(start.x + offset.x, start.y + offset.y, start.z + offset.z));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Tweens.PunchTween(() => target.localRotation, x => target.localRotation = x, punch, duration, vibrato, elasticity, target,
                (start, offset) =>
                {
                    Vector3 e = start.eulerAngles;
                    return Quaternion.Euler(e.x + offset.x, e.y + offset.y, e.z + offset.z);
                });
        }

        /// <summary>Moves the world position along the waypoints (the current position is waypoint 0); ends at the last waypoint.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are not passed on, so a CatmullRom path is handled
            // like a Linear one here. In DOTween, a CatmullRom path curves through its waypoints.
            return Tweens.PathTween(() => target.position, x => target.position = x, path, duration, target);
        }

        /// <summary>Kills the top-level tweens whose target is this component (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween tween in TweenManager.Active)
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }

        private static Vector3 Snap(Vector3 value, bool snapping)
        {
            return snapping ? new Vector3(Tweens.Snap(value.x, true), Tweens.Snap(value.y, true), Tweens.Snap(value.z, true)) : value;
        }
    }
}
