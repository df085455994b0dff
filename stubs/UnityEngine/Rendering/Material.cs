// Stand-in of the Unity engine: Material (shader, colour, textures, floats, vectors, matrices and keywords
// kept by property id so the game reads back what it set; nothing is drawn).
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Material : Object
    {
        // Immutable values, so a memberwise copy (Instantiate) keeps its own state from then on.
        internal ShaderProperties props;
        ImmutableDictionary<int, Vector2> _texScale;
        ImmutableHashSet<string> _keywords;

        /// <summary>The renderer whose own copy this is (set by Renderer.material/materials).</summary>
        internal Renderer instanceOwner;

        static readonly int s_color = Shader.PropertyToID("_Color");
        static readonly int s_mainTex = Shader.PropertyToID("_MainTex");

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            name = source.name;
            CopyValues(source);
        }

        void CopyValues(Material source)
        {
            props = source.props;
            _texScale = source._texScale;
            _keywords = source._keywords;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor(s_color); } set { SetColor(s_color, value); } }
        public Texture mainTexture { get { return GetTexture(s_mainTex); } set { SetTexture(s_mainTex, value); } }

        /// <summary>
        /// The shader is never consulted here, unlike Unity, where HasProperty tells whether the
        /// material's shader declares the property; here the answer comes only from props and the
        /// texture scales set on this material.
        /// </summary>
        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return props.Has(nameID) || (_texScale != null && _texScale.ContainsKey(nameID)); }

        public void SetFloat(string name, float value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { props.Set(nameID, value); }
        public float GetFloat(string name) { return props.GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return props.GetFloat(nameID); }

        public void SetColor(string name, Color value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { props.Set(nameID, value); }
        public Color GetColor(string name) { return props.GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return props.GetColor(nameID); }

        public void SetVector(string name, Vector4 value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { props.Set(nameID, value); }
        public Vector4 GetVector(string name) { return props.GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return props.GetVector(nameID); }

        public void SetTexture(string name, Texture value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { props.Set(nameID, value); }
        public Texture GetTexture(string name) { return props.GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return props.GetTexture(nameID); }

        public void SetMatrix(string name, Matrix4x4 value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetMatrix(int nameID, Matrix4x4 value) { props.Set(nameID, value); }

        public void SetTextureScale(string name, Vector2 value) { _texScale = (_texScale ?? ImmutableDictionary<int, Vector2>.Empty).SetItem(Shader.PropertyToID(name), value); }
        public void SetTextureScale(int nameID, Vector2 value) { _texScale = (_texScale ?? ImmutableDictionary<int, Vector2>.Empty).SetItem(nameID, value); }

        public void EnableKeyword(string keyword) { _keywords = (_keywords ?? ImmutableHashSet<string>.Empty).Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords = _keywords?.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return _keywords != null && _keywords.Contains(keyword); }

        /// <summary>Selects a pass for immediate drawing: nothing is drawn, so it only answers true.</summary>
        public bool SetPass(int pass) { return true; }
    }
}
