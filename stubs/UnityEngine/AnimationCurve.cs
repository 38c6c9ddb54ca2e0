// Stand-in for UnityEngine's AnimationCurve and Keyframe (engine stand-in; linear between keys, clamped outside).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        [SerializeField] Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; Array.Sort(keys, (a, b) => a.time.CompareTo(b.time)); }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public float Evaluate(float time)
        {
            int n = keys.Length;
            if (n == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < n; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                // This stub draws a straight line between two keys; Unity interpolates using each
                // key's tangents, so only curves with straight tangents give the same values.
                if (time <= b.time) return b.time - a.time <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return keys[n - 1].value;
        }
    }
}
