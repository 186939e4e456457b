// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity engine): hold their materials (a per-renderer copy on first
// access of .material, as in Unity), enabled state, sorting and bounds; they draw nothing.
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        public int lightmapIndex = -1;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; else shared = (Material[])shared.Clone(); shared[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value == null ? new Material[0] : (Material[])value.Clone(); } }

        // The renderer's own copy of its material: made from the shared one on first access.
        public Material material
        {
            get
            {
                if (shared.Length == 0 || shared[0] == null) return null;
                if (shared[0].owner != this) sharedMaterial = Own(shared[0]);
                return shared[0];
            }
            set { sharedMaterial = value; if (value != null) value.owner = this; }
        }
        public Material[] materials
        {
            get
            {
                var copy = (Material[])shared.Clone();
                for (int i = 0; i < copy.Length; i++) if (copy[i] != null && copy[i].owner != this) copy[i] = Own(copy[i]);
                shared = copy;
                return (Material[])copy.Clone();
            }
            set { sharedMaterials = value; foreach (Material m in shared) if (m != null) m.owner = this; }
        }
        Material Own(Material m) { return new Material(m) { name = m.name + " (Instance)", owner = this }; }

        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        // The object's box: position ± lossyScale/2.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }
    }

    public class MeshRenderer : Renderer { }
}
