// Stand-in for UnityEngine's Screen, Resolution and Cursor (engine not rebuilt): state only, no window
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        static int w = 1920, h = 1080;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static bool fullScreen = true;

        // The display's resolution (the window may be smaller).
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            w = width;
            h = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
