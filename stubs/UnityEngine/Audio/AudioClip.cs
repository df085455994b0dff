// Stand-in of the Unity engine: AudioClip (length and sample rate kept as values; there is no sound data).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length { get; set; }
        public int frequency { get; set; } = 44100;

        /// <summary>Would load the sound data; there is none, so it is always "loaded".</summary>
        public bool LoadAudioData() { return true; }
    }
}
