// Stand-in for UnityEngine's Time (engine not rebuilt): one fixed step of 0.02 s per frame, scaled by timeScale
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
