// Stand-in of the Unity engine: AnimationClip (name, length), a plain holder.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }
}
