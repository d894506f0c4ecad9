// Stand-in for UnityEngine's GUI and Gizmos (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        // Stand-in extra for tests: how many times DrawTexture was called.
        public static int drawTextureCount;

        public static void DrawTexture(Rect position, Texture image) { drawTextureCount++; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
