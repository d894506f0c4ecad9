// Stand-in for UnityEngine's Gradient (engine not rebuilt): colour keys evaluated by linear blend
namespace UnityEngine
{
    [System.Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    [System.Serializable]
    public class Gradient
    {
        GradientColorKey[] keys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])keys.Clone(); }
            set
            {
                keys = (GradientColorKey[])value.Clone();
                System.Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public Color Evaluate(float time)
        {
            if (keys.Length == 0) return Color.white;
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float span = keys[i].time - keys[i - 1].time;
                    float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
                    // This stub blends alpha from the colour keys, while Unity ignores a colour
                    // key's alpha and takes alpha from separate alphaKeys.
                    return Color.Lerp(keys[i - 1].color, keys[i].color, t);
                }
            }
            return keys[keys.Length - 1].color;
        }
    }
}
