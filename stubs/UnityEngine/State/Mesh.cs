// Stand-in for UnityEngine's Mesh and MeshFilter (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        Color[] cols = new Color[0];

        public Bounds bounds;

        public Mesh() { name = ""; }

        // As Unity, the arrays are copied in and out; setting vertices or triangles recomputes the bounds.
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = value == null ? new int[0] : (int[])value.Clone(); RecalculateBounds(); } }
        public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = value == null ? new Color[0] : (Color[])value.Clone(); } }
        public int vertexCount { get { return verts.Length; } }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
            bounds = b;
        }

        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
