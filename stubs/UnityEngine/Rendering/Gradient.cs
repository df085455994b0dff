// Stand-in of the Unity engine: Gradient (colour and alpha keys; Evaluate interpolates between them).
namespace UnityEngine
{
    /// <summary>
    /// Keeps any number of colour keys and any number of alpha keys, unlike Unity, where a gradient
    /// holds at most eight of each.
    /// </summary>
    public class Gradient
    {
        GradientColorKey[] _colorKeys = { new GradientColorKey(new Color(1f, 1f, 1f, 1f), 0f), new GradientColorKey(new Color(1f, 1f, 1f, 1f), 1f) };
        GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = Sorted(value, k => k.time); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        static T[] Sorted<T>(T[] keys, System.Func<T, float> time)
        {
            var a = keys != null ? (T[])keys.Clone() : new T[0];
            System.Array.Sort(a, (x, y) => time(x).CompareTo(time(y)));
            return a;
        }

        /// <summary>Colour at time 0..1: linear between the neighbouring keys, the end keys held beyond them.</summary>
        public Color Evaluate(float time)
        {
            Color c = new Color(1f, 1f, 1f, 1f);
            int n = _colorKeys.Length;
            if (n > 0)
            {
                if (time <= _colorKeys[0].time) c = _colorKeys[0].color;
                else if (time >= _colorKeys[n - 1].time) c = _colorKeys[n - 1].color;
                else
                {
                    for (int i = 1; i < n; i++)
                    {
                        if (time > _colorKeys[i].time) continue;
                        GradientColorKey a = _colorKeys[i - 1], b = _colorKeys[i];
                        float span = b.time - a.time;
                        c = Color.Lerp(a.color, b.color, span > 0f ? (time - a.time) / span : 1f);
                        break;
                    }
                }
            }
            float alpha = 1f;
            int m = _alphaKeys.Length;
            if (m > 0)
            {
                if (time <= _alphaKeys[0].time) alpha = _alphaKeys[0].alpha;
                else if (time >= _alphaKeys[m - 1].time) alpha = _alphaKeys[m - 1].alpha;
                else
                {
                    for (int i = 1; i < m; i++)
                    {
                        if (time > _alphaKeys[i].time) continue;
                        GradientAlphaKey a = _alphaKeys[i - 1], b = _alphaKeys[i];
                        float span = b.time - a.time;
                        alpha = Mathf.Lerp(a.alpha, b.alpha, span > 0f ? (time - a.time) / span : 1f);
                        break;
                    }
                }
            }
            return new Color(c.r, c.g, c.b, alpha);
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
