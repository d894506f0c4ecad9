// Stand-in for UnityEngine's TextMesh (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
