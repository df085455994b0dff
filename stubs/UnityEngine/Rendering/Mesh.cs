// Stand-in of the Unity engine: Mesh (vertices, uvs and sub-mesh triangles kept as values; bounds follow
// the vertices as in the engine).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        int[][] _triangles = { new int[0] };

        public Mesh() { }

        /// <summary>The filter whose own copy this is (set by MeshFilter.mesh).</summary>
        internal MeshFilter instanceOwner;

        internal Mesh CopyFor(MeshFilter owner)
        {
            var m = new Mesh();
            m.name = name + " Instance";
            m._vertices = _vertices;
            m._triangles = (int[][])_triangles.Clone();
            m.uv = uv;
            m.bounds = bounds;
            m.instanceOwner = owner;
            return m;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set
            {
                _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public Vector2[] uv { get; set; }

        public Bounds bounds { get; set; }

        public int subMeshCount
        {
            get { return _triangles.Length; }
            set
            {
                var a = new int[value < 1 ? 1 : value][];
                for (int i = 0; i < a.Length; i++) a[i] = i < _triangles.Length ? _triangles[i] : new int[0];
                _triangles = a;
            }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            _triangles[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
        }

        /// <summary>Normals are not kept (nothing is lit), so there is nothing to compute.</summary>
        public void RecalculateNormals() { }

        void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var b = new Bounds(_vertices[0], Vector3.zero);
            for (int i = 1; i < _vertices.Length; i++) b.Encapsulate(_vertices[i]);
            bounds = b;
        }
    }
}
