// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: a curve of keys, evaluated by linear interpolation.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        [SerializeField]
        private float m_Time;

        [SerializeField]
        private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time
        {
            get => m_Time;
            set => m_Time = value;
        }

        public float value
        {
            get => m_Value;
            set => m_Value = value;
        }
    }

    /// <summary>
    /// Unity interpolates between keys with Hermite curves shaped by each key's tangents; this stub
    /// draws straight lines and its keys carry no tangents, so only curves made by Linear evaluate
    /// the same.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Curve;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
            m_Curve = new Keyframe[0];
        }

        // The keys, kept sorted by time.
        public Keyframe[] keys
        {
            get => (Keyframe[])m_Curve.Clone();
            set
            {
                m_Curve = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Outside the keys the curve holds the first or last value.
        public float Evaluate(float time)
        {
            Keyframe[] curve = m_Curve ?? new Keyframe[0];
            if (curve.Length == 0)
            {
                return 0f;
            }
            if (time <= curve[0].time)
            {
                return curve[0].value;
            }
            for (int i = 1; i < curve.Length; i++)
            {
                if (time <= curve[i].time)
                {
                    Keyframe a = curve[i - 1];
                    Keyframe b = curve[i];
                    float span = b.time - a.time;
                    if (span <= 0f)
                    {
                        return b.value;
                    }
                    return a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return curve[curve.Length - 1].value;
        }
    }
}
