// Stand-in for UnityEngine's Texture, Texture2D, Sprite and TextAsset (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = ""; this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        // Stand-in extra: a placeholder sprite with a name (Unity makes sprites from textures).
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
    }
}
