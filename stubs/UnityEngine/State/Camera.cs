// Stand-in for UnityEngine's Camera (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // The first enabled, live camera whose object is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }
}
