// Stand-in for UnityEngine's Renderer, MeshRenderer and SpriteRenderer (engine not rebuilt): state only, nothing drawn
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // The per-renderer material instance lives outside the component's fields, so that a cloned renderer
        // (Instantiate) makes its own instance instead of sharing the original's.
        static readonly ConditionalWeakTable<Renderer, Material> instances = new ConditionalWeakTable<Renderer, Material>();

        Material[] materials = new Material[0];   // replaced, never changed in place (clones may share the array)

        public bool enabled = true;

        public Material sharedMaterial
        {
            get
            {
                if (materials.Length == 0 || (object)materials[0] == null)
                    SetFirst(new Material { name = "Default-Material" });  // every renderer of a scene has a material
                return materials[0];
            }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { Material first = sharedMaterial; return (Material[])materials.Clone(); }
            set { materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // As Unity: the first read copies the shared material into an instance that only this renderer uses.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (instances.TryGetValue(this, out Material inst) && ReferenceEquals(inst, shared)) return inst;
                inst = new Material(shared);
                inst.name = shared.name + " (Instance)";
                SetFirst(inst);
                instances.AddOrUpdate(this, inst);
                return inst;
            }
            set
            {
                SetFirst(value);
                instances.AddOrUpdate(this, value);
            }
        }

        void SetFirst(Material m)
        {
            Material[] copy = (Material[])(materials.Length == 0 ? new Material[1] : materials.Clone());
            copy[0] = m;
            materials = copy;
        }

        // World-space box: a unit quad centred on the object, scaled by its world scale (or the mesh's own bounds).
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 min = local.min, max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                return world;
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            if (mesh != null && mesh.vertexCount > 0) return mesh.bounds;
            return base.LocalBounds();
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
