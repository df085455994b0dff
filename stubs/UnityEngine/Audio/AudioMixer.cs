// Stand-in of the Unity engine: AudioMixer (exposed parameters kept as values; its groups and snapshots are
// made by name when the game first looks them up, standing for the mixer asset's own; no sound).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _params = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();
        readonly Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();

        public AudioMixerUpdateMode updateMode { get; set; }

        /// <summary>The snapshot last transitioned to.</summary>
        internal AudioMixerSnapshot currentSnapshot;

        public bool SetFloat(string name, float value)
        {
            _params[name] = value;
            return true;
        }

        /// <summary>False for a parameter never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return _params.TryGetValue(name, out value);
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            AudioMixerSnapshot s;
            if (!_snapshots.TryGetValue(name, out s))
            {
                s = new AudioMixerSnapshot(this);
                s.name = name;
                _snapshots[name] = s;
            }
            return s;
        }

        /// <summary>The groups whose name contains the given path; a group of exactly that name is made if there is none.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!_groups.ContainsKey(subPath))
            {
                var g = new AudioMixerGroup(this);
                g.name = subPath;
                _groups[subPath] = g;
            }
            var found = new List<AudioMixerGroup>();
            foreach (var kv in _groups)
                if (kv.Key.Contains(subPath)) found.Add(kv.Value);
            return found.ToArray();
        }
    }

    public enum AudioMixerUpdateMode { Normal = 0, UnscaledTime = 1 }

    public class AudioMixerGroup : Object
    {
        internal readonly AudioMixer mixer;
        internal AudioMixerGroup(AudioMixer mixer) { this.mixer = mixer; }
    }

    public class AudioMixerSnapshot : Object
    {
        internal readonly AudioMixer mixer;
        internal AudioMixerSnapshot(AudioMixer mixer) { this.mixer = mixer; }

        /// <summary>Makes this the mixer's snapshot (at once: there is no sound to fade).</summary>
        public void TransitionTo(float timeToReach)
        {
            mixer.currentSnapshot = this;
        }
    }
}
