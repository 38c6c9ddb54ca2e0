// Stand-in for UnityEngine's AnimationCurve and Keyframe (engine stand-in; linear between keys, clamped outside).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Curve = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_Curve.ToArray(); }
            set { m_Curve = new List<Keyframe>(value ?? new Keyframe[0]); m_Curve.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => m_Curve.Count;
        public Keyframe this[int index] => m_Curve[index];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            foreach (var k in m_Curve) if (k.time == key.time) return -1;
            int i = 0;
            while (i < m_Curve.Count && m_Curve[i].time < key.time) i++;
            m_Curve.Insert(i, key);
            return i;
        }
        public int MoveKey(int index, Keyframe key) { m_Curve.RemoveAt(index); return AddKey(key); }
        public void RemoveKey(int index) { m_Curve.RemoveAt(index); }

        /// <summary>Linear interpolation between the neighbouring keys; first/last value outside the range.</summary>
        public float Evaluate(float time)
        {
            int n = m_Curve.Count;
            if (n == 0) return 0f;
            if (time <= m_Curve[0].time) return m_Curve[0].value;
            if (time >= m_Curve[n - 1].time) return m_Curve[n - 1].value;
            for (int i = 1; i < n; i++)
            {
                Keyframe a = m_Curve[i - 1], b = m_Curve[i];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return m_Curve[n - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }
        /// <summary>In Unity an eased curve; here (linear stand-in) a straight one.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
