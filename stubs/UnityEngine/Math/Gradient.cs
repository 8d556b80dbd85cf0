// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey (Unity engine API).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { SetKeys(value, m_AlphaKeys); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { SetKeys(m_ColorKeys, value); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = (GradientColorKey[])colorKeys.Clone();
            m_AlphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(m_ColorKeys, (p, q) => p.time.CompareTo(q.time));
            Array.Sort(m_AlphaKeys, (p, q) => p.time.CompareTo(q.time));
        }

        /// <summary>
        /// Always blends linearly between neighbouring keys; Unity's Gradient also offers a fixed
        /// mode that holds each key's value, which this stub does not have.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_ColorKeys.Length, i = Find(Array.ConvertAll(m_ColorKeys, k => k.time), time, out float t);
            if (n > 0)
            {
                c = Color.Lerp(m_ColorKeys[i].color, m_ColorKeys[Math.Min(i + 1, n - 1)].color, t);
            }
            n = m_AlphaKeys.Length;
            i = Find(Array.ConvertAll(m_AlphaKeys, k => k.time), time, out t);
            c.a = n > 0 ? Mathf.Lerp(m_AlphaKeys[i].alpha, m_AlphaKeys[Math.Min(i + 1, n - 1)].alpha, t) : 1f;
            return c;
        }

        // Index of the last key at or before time, and the fraction of the way to the next key.
        private static int Find(float[] times, float time, out float t)
        {
            int i = 0;
            while (i + 1 < times.Length && time > times[i + 1])
            {
                i++;
            }
            t = i + 1 < times.Length && time > times[i] ? (time - times[i]) / (times[i + 1] - times[i]) : 0f;
            return i;
        }
    }
}
