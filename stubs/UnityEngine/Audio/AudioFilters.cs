// Stand-in of the Unity engine: the audio filters the game sets (settings kept as values; no sound).
namespace UnityEngine
{
    public sealed class AudioLowPassFilter : Behaviour
    {
        public float lowpassResonanceQ { get; set; } = 1f;
        public AnimationCurve customCutoffCurve { get; set; } = new AnimationCurve();
    }

    public sealed class AudioReverbFilter : Behaviour
    {
        public float room { get; set; } = -10000f;
    }
}
