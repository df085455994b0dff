// Stand-in of the Unity engine: ReflectionProbe (intensity kept as a value; nothing is reflected).
namespace UnityEngine
{
    public sealed class ReflectionProbe : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
