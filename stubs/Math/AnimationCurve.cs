// Stand-in for Unity's math types (not the real engine): AnimationCurve (smooth cubic through its keys) and Keyframe.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only time and value; Unity's Keyframe also carries in and out tangents and weights,
    /// which this stub instead works out from the neighbouring keys on each Evaluate.
    /// </summary>
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> keys = new List<Keyframe>();

        public int AddKey(float time, float value)
        {
            int i = 0;
            while (i < keys.Count && keys[i].time < time) i++;
            if (i < keys.Count && keys[i].time == time) return -1;
            keys.Insert(i, new Keyframe(time, value));
            return i;
        }

        float Slope(int i, int j) => (keys[j].value - keys[i].value) / (keys[j].time - keys[i].time);

        float Tangent(int i)
        {
            if (keys.Count < 2) return 0f;
            if (i == 0) return Slope(0, 1);
            if (i == keys.Count - 1) return Slope(i - 1, i);
            return (Slope(i - 1, i) + Slope(i, i + 1)) * 0.5f;
        }

        public float Evaluate(float t)
        {
            int n = keys.Count;
            if (n == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[n - 1].time) return keys[n - 1].value;
            int i = 0;
            while (keys[i + 1].time < t) i++;
            Keyframe k0 = keys[i], k1 = keys[i + 1];
            float dt = k1.time - k0.time, s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * Tangent(i)
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * Tangent(i + 1);
        }
    }
}
