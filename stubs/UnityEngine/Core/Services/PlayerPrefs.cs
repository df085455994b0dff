// Stand-in of the Unity engine: PlayerPrefs (int and string values by key, kept in the file
// PlayerPrefs.json under Application.persistentDataPath; read when first needed, written on every change
// and on Save; re-read when persistentDataPath changes).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_Path;
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> s_Strings = new Dictionary<string, string>();

        // Forgets the values held in memory; the next call reads the file again.
        internal static void Forget() => s_Path = null;

        static void Load()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (path == s_Path) return;
            s_Path = path;
            s_Ints.Clear();
            s_Strings.Clear();
            if (!File.Exists(path)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement e;
                if (doc.RootElement.TryGetProperty("ints", out e))
                    foreach (JsonProperty p in e.EnumerateObject()) s_Ints[p.Name] = p.Value.GetInt32();
                if (doc.RootElement.TryGetProperty("strings", out e))
                    foreach (JsonProperty p in e.EnumerateObject()) s_Strings[p.Name] = p.Value.GetString();
            }
        }

        static void Write()
        {
            using (FileStream fs = File.Create(s_Path))
            using (Utf8JsonWriter w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                w.WriteStartObject("ints");
                foreach (KeyValuePair<string, int> kv in s_Ints) w.WriteNumber(kv.Key, kv.Value);
                w.WriteEndObject();
                w.WriteStartObject("strings");
                foreach (KeyValuePair<string, string> kv in s_Strings) w.WriteString(kv.Key, kv.Value);
                w.WriteEndObject();
                w.WriteEndObject();
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            int v;
            return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            string v;
            return s_Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");

        // A key holds one type: setting it as an int forgets a string of that key, and the other way round.
        public static void SetInt(string key, int value)
        {
            Load();
            s_Strings.Remove(key);
            s_Ints[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Load();
            s_Ints.Remove(key);
            s_Strings[key] = value ?? "";
            Write();
        }

        public static void Save()
        {
            Load();
            Write();
        }
    }
}
