// Stand-in for DOTween's Path (DG.Tweening.Plugins.Core.PathCore): a linear path through waypoints, walked at constant speed.
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>
    /// This stub's Path joins its waypoints only with straight segments and takes no path type,
    /// while DOTween's Path can also build curved paths, such as Catmull-Rom and cubic Bézier ones.
    /// </summary>
    public class Path
    {
        internal readonly Vector3[] wps;
        private readonly float[] lengths;

        internal Path(Vector3[] waypoints)
        {
            wps = waypoints ?? new Vector3[0];
            lengths = new float[wps.Length];
            for (int i = 1; i < wps.Length; i++)
            {
                Vector3 d = new Vector3(wps[i].x - wps[i - 1].x, wps[i].y - wps[i - 1].y, wps[i].z - wps[i - 1].z);
                lengths[i] = lengths[i - 1] + (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            }
        }

        /// <summary>The path starting at the given point, then through this path's waypoints.</summary>
        internal Path StartingAt(Vector3 start)
        {
            Vector3[] all = new Vector3[wps.Length + 1];
            all[0] = start;
            wps.CopyTo(all, 1);
            return new Path(all);
        }

        private float TotalLength => lengths.Length == 0 ? 0f : lengths[lengths.Length - 1];

        internal Vector3 Evaluate(float t)
        {
            if (wps.Length == 0)
            {
                return Vector3.zero;
            }
            if (t >= 1f || TotalLength <= 0f)
            {
                return t <= 0f ? wps[0] : wps[wps.Length - 1];
            }
            float distance = t * TotalLength;
            for (int i = 1; i < wps.Length; i++)
            {
                if (distance <= lengths[i] || i == wps.Length - 1)
                {
                    float segment = lengths[i] - lengths[i - 1];
                    float f = segment > 0f ? (distance - lengths[i - 1]) / segment : 1f;
                    Vector3 a = wps[i - 1];
                    Vector3 b = wps[i];
                    return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
                }
            }
            return wps[wps.Length - 1];
        }

        /// <summary>Index of the last waypoint reached at the fraction t (0 is the start point).</summary>
        internal int WaypointIndexAt(float t)
        {
            if (wps.Length == 0)
            {
                return 0;
            }
            if (t >= 1f)
            {
                return wps.Length - 1;
            }
            float distance = t * TotalLength;
            int index = 0;
            for (int i = 1; i < wps.Length; i++)
            {
                if (lengths[i] <= distance)
                {
                    index = i;
                }
            }
            return index;
        }
    }
}
