// Stand-in of the Unity engine: AnimationClip (name, length, the events it sends at their times), a plain holder.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }
}
