// Stand-in for UnityEngine's Material (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;

        public Material() { name = "Material"; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
        }

        public void SetColor(string propertyName, Color value)
        {
            // Colors set under any name but _Color are dropped here, while Unity stores them.
            if (propertyName == "_Color") color = value;
        }
    }
}
