// Stand-in for UnityEngine's Random (engine not rebuilt): a seeded System.Random so that runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        public const int DefaultSeed = 12345;
        /// <summary>
        /// Fixed start seed; Unity's differs each run.
        /// </summary>
        static System.Random rng = new System.Random(DefaultSeed);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // In [0, 1], both ends included.
        public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // min inclusive, max exclusive (min when max <= min).
        public static int Range(int min, int max) => max > min ? min + rng.Next(max - min) : min;

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
