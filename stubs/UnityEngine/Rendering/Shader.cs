// Stand-in of the Unity engine: Shader (Find by name, PropertyToID, global properties and keywords kept
// as plain values; nothing is compiled or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        static readonly HashSet<int> s_usedIds = new HashSet<int>();
        internal static ShaderProperties globals;
        static readonly HashSet<string> s_globalKeywords = new HashSet<string>();

        public Shader() { }

        internal static void ResetStatics()
        {
            s_shaders.Clear();
            globals = default(ShaderProperties);
            s_globalKeywords.Clear();
        }

        /// <summary>Returns the shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            // Any name yields a shader here, made on first request; Unity's Find gives null for a
            // name it cannot find.
            if (!s_shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_shaders[name] = s;
            }
            return s;
        }

        /// <summary>
        /// Always true in this stub; Unity gives false when the shader cannot run on the current
        /// hardware.
        /// </summary>
        public bool isSupported { get { return true; } }

        /// <summary>Stable id of a property name: a 32-bit FNV-1a hash of the name, the same in every run.</summary>
        public static int PropertyToID(string name)
        {
            if (name == null) name = string.Empty;
            int id;
            if (s_ids.TryGetValue(name, out id)) return id;
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                id = (int)h;
                while (s_usedIds.Contains(id)) id++;
            }
            s_usedIds.Add(id);
            s_ids[name] = id;
            return id;
        }

        public static void SetGlobalFloat(string name, float value) { globals.Set(PropertyToID(name), value); }
        public static void SetGlobalFloat(int nameID, float value) { globals.Set(nameID, value); }
        public static float GetGlobalFloat(string name) { return globals.GetFloat(PropertyToID(name)); }
        public static float GetGlobalFloat(int nameID) { return globals.GetFloat(nameID); }
        public static void SetGlobalVector(string name, Vector4 value) { globals.Set(PropertyToID(name), value); }
        public static void SetGlobalVector(int nameID, Vector4 value) { globals.Set(nameID, value); }
        public static Vector4 GetGlobalVector(string name) { return globals.GetVector(PropertyToID(name)); }
        public static Vector4 GetGlobalVector(int nameID) { return globals.GetVector(nameID); }
        public static void SetGlobalTexture(string name, Texture value) { globals.Set(PropertyToID(name), value); }
        public static void SetGlobalTexture(int nameID, Texture value) { globals.Set(nameID, value); }
        public static Texture GetGlobalTexture(string name) { return globals.GetTexture(PropertyToID(name)); }
        public static Texture GetGlobalTexture(int nameID) { return globals.GetTexture(nameID); }

        public static void EnableKeyword(string keyword) { s_globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_globalKeywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_globalKeywords.Contains(keyword); }
    }
}
