// Stand-in of the Unity engine: the value table behind Material, MaterialPropertyBlock and the global
// shader properties (values kept by property id so the game can read back what it set). It is an
// immutable value, so a memberwise copy of its holder (Instantiate) never shares later changes.
using System.Collections.Immutable;

namespace UnityEngine
{
    internal struct ShaderProperties
    {
        ImmutableDictionary<int, object> _values;

        public int Count { get { return _values == null ? 0 : _values.Count; } }
        public bool Has(int id) { return _values != null && _values.ContainsKey(id); }
        public void Set(int id, object value) { _values = (_values ?? ImmutableDictionary<int, object>.Empty).SetItem(id, value); }

        object Get(int id)
        {
            object v;
            return _values != null && _values.TryGetValue(id, out v) ? v : null;
        }

        public float GetFloat(int id)
        {
            object v = Get(id);
            if (v is float) return (float)v;
            if (v is int) return (int)v;
            return 0f;
        }

        public Color GetColor(int id)
        {
            object v = Get(id);
            if (v is Color) return (Color)v;
            if (v is Vector4) { var q = (Vector4)v; return new Color(q.x, q.y, q.z, q.w); }
            return new Color(0f, 0f, 0f, 0f);
        }

        public Vector4 GetVector(int id)
        {
            object v = Get(id);
            if (v is Vector4) return (Vector4)v;
            if (v is Color) { var c = (Color)v; return new Vector4(c.r, c.g, c.b, c.a); }
            return new Vector4(0f, 0f, 0f, 0f);
        }

        public Texture GetTexture(int id) { return Get(id) as Texture; }
    }
}
