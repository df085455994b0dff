// Stand-in of the Unity engine: Renderer (enabled, materials with per-renderer instance copies, property
// block, bounds from the transform, sorting and shadow settings kept as values; nothing is drawn).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] _materials = new Material[0];
        ShaderProperties _block;

        public bool enabled { get; set; } = true;

        /// <summary>No culling is done: a renderer counts as visible while it is enabled and active.</summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;
        public bool motionVectors { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                // A new array each time: an array once handed out is never changed.
                var a = (Material[])_materials.Clone();
                if (a.Length == 0) a = new Material[1];
                a[0] = value;
                _materials = a;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>The renderer's own copy of its first material, made on first use as the engine does.</summary>
        public Material material
        {
            get { return _materials.Length > 0 ? OwnCopy(0) : null; }
            set { sharedMaterial = value; }
        }

        /// <summary>The renderer's own copies of all its materials.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++) OwnCopy(i);
                return (Material[])_materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material OwnCopy(int i)
        {
            Material m = _materials[i];
            if (m == null || m.instanceOwner == this) return m;
            var copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.instanceOwner = this;
            var a = (Material[])_materials.Clone();
            a[i] = copy;
            _materials = a;
            return copy;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block = properties != null ? properties.props : default(ShaderProperties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (dest == null) return;
            dest.props = _block;
        }

        /// <summary>Bounds of the mesh in local space, or a unit cube round the pivot when there is none.</summary>
        internal virtual Bounds LocalMeshBounds()
        {
            var filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null) return filter.sharedMesh.bounds;
            return new Bounds(Vector3.zero, Vector3.one);
        }

        /// <summary>World-space box round the local mesh bounds placed by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalMeshBounds();
                Transform t = transform;
                Vector3 min = local.min, max = local.max;
                var result = new Bounds(t.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    result.Encapsulate(t.TransformPoint(corner));
                }
                return result;
            }
        }
    }
}
