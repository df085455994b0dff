// Stand-in of the Unity engine: Resources. Reads from the folder UnityEngine.StandIn.Engine.ResourcesRoot
// (`Resources/` beside the program unless the runner sets it). A path has no extension, as in the
// engine; a path with no file answers null. Each path is read once and the same object is answered
// after (until UnloadAsset or Engine.Reset).
//   .txt .json .xml .csv .bytes -> TextAsset (text, bytes)
//   .prefab                     -> a template GameObject: in no scene, never runs; Instantiate makes
//                                  the live copy. Load<SomeComponent> answers that component of the root.
//   .mixer                      -> an AudioMixer (its exposed parameters start unset; the file's text is not read)
//   .controller                 -> a RuntimeAnimatorController (its format: see Animation/RuntimeAnimatorController.cs)
// A prefab that the start builds in code (UnityEngine.StandIn.Engine.RegisterPrefab) answers its path
// before any file: a template whose every Instantiate runs the start's builder.
// Prefab format (JSON; comments and trailing commas allowed; every key optional):
//   { "name": "Panel" (children only: the root is named after the file), "active": true, "tag": "Untagged", "layer": 0,
//     "position": [0,0,0], "rotation": [0,0,0] (euler degrees), "scale": [1,1,1],   (all local)
//     "components": [
//       "AudioSource",                                   (a type name alone)
//       { "type": "MessageBox", "enabled": true,
//         "fields": { "speed": 2.5, "title": "Hi", "mode": "Big" (enum by name or number),
//                     "offset": [0,1,0] (struct: its public fields in order, or {"x":0,...}),
//                     "items": [1,2,3] (array or List<T>),
//                     "panel": {"ref": "Panel/Text"} (object at that path under the root, "" = root;
//                              a GameObject, or its component of the field's type),
//                     "icon": {"asset": "gui/other"} (Resources.Load of that path) } } ],
//     "children": [ { ...the same form... } ] }
// Type names are full names (namespace.Type) or simple names, looked up in every loaded assembly; a
// Transform subclass ("RectTransform") takes the place of the Transform. "fields" sets fields (any
// access) or else writable properties.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes" };
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Func<GameObject>> s_Built = new Dictionary<string, Func<GameObject>>();

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Built.Clear();
        }

        internal static void RegisterBuilt(string path, Func<GameObject> builder) { s_Built[path] = builder; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string rel = path.Replace('\\', '/').Trim('/');
            Func<GameObject> builder;
            if (s_Built.TryGetValue(rel, out builder)) return Match(LoadBuilt(rel, builder), systemTypeInstance);
            foreach (string ext in Extensions())
            {
                Object asset = LoadFile(rel, ext);
                Object match = Match(asset, systemTypeInstance);
                if (match != null) return match;
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.m_Asset = Load(path, type);
            request.m_Progress = 1f;
            request.m_IsDone = true;
            return request;
        }

        // Every asset in the folder (and its subfolders) or at the path, of the type.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string rel = path.Replace('\\', '/').Trim('/');
            string dir = Path.Combine(Engine.ResourcesRoot, rel);
            List<string> files = new List<string>();
            if (Directory.Exists(dir)) files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            foreach (string ext in Extensions())
                if (File.Exists(Path.Combine(Engine.ResourcesRoot, rel + ext))) files.Add(Path.Combine(Engine.ResourcesRoot, rel + ext));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string ext = Path.GetExtension(file);
                string relFile = Path.GetRelativePath(Engine.ResourcesRoot, file).Replace('\\', '/');
                relFile = relFile.Substring(0, relFile.Length - ext.Length);
                T match = Match(LoadFile(relFile, ext), typeof(T)) as T;
                if (match != null) result.Add(match);
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Progress = 1f;
            op.m_IsDone = true;
            return op;
        }

        // Forgets the asset: the next Load of its path reads the file again.
        public static void UnloadAsset(Object assetToUnload)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> kv in s_Loaded)
                if (ReferenceEquals(kv.Value, assetToUnload)) keys.Add(kv.Key);
            foreach (string k in keys) s_Loaded.Remove(k);
        }

        // Objects of the type, active or not, in scenes or loaded templates.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<Object> found = PlayerLoop.FindObjects(typeof(T), true, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)found[i];
            return result;
        }

        private static IEnumerable<string> Extensions()
        {
            yield return ".prefab";
            yield return ".mixer";
            yield return ".controller";
            foreach (string e in s_TextExtensions) yield return e;
        }

        private static Object LoadFile(string rel, string ext)
        {
            string key = rel + ext;
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && !asset.m_Destroyed) return asset;
            string file = Path.Combine(Engine.ResourcesRoot, key);
            if (!File.Exists(file)) return null;
            string name = Path.GetFileName(rel);
            if (ext == ".prefab") asset = PrefabReader.Read(File.ReadAllText(file), name);
            else if (ext == ".mixer") asset = new Audio.AudioMixer();
            else if (ext == ".controller") asset = RuntimeAnimatorController.StandInRead(File.ReadAllText(file));
            else if (Array.IndexOf(s_TextExtensions, ext) >= 0) asset = new TextAsset(File.ReadAllBytes(file));
            else return null;
            asset.name = name;
            s_Loaded[key] = asset;
            return asset;
        }

        private static Object LoadBuilt(string rel, Func<GameObject> builder)
        {
            Object asset;
            if (s_Loaded.TryGetValue(rel, out asset) && !asset.m_Destroyed) return asset;
            GameObject template = new GameObject(Path.GetFileName(rel), typeof(Transform), null);
            template.m_Builder = builder;
            s_Loaded[rel] = template;
            return template;
        }

        private static Object Match(Object asset, Type type)
        {
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }
}
