// Stand-in of the Unity engine: MaterialPropertyBlock (per-renderer property overrides kept as values).
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal ShaderProperties props;


        public void SetFloat(string name, float value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { props.Set(nameID, value); }
        public void SetColor(string name, Color value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { props.Set(nameID, value); }
        public void SetVector(string name, Vector4 value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { props.Set(nameID, value); }
        public void SetTexture(string name, Texture value) { props.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { props.Set(nameID, value); }


        public float GetFloat(string name) { return props.GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return props.GetFloat(nameID); }
        public Color GetColor(int nameID) { return props.GetColor(nameID); }
        public Vector4 GetVector(int nameID) { return props.GetVector(nameID); }
        public Texture GetTexture(int nameID) { return props.GetTexture(nameID); }
    }
}
