// Stand-in of the Unity engine: AnimationEvent, the argument of an animation event callback (a plain holder).
namespace UnityEngine
{
    public class AnimationEvent
    {
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public AnimatorStateInfo animatorStateInfo { get; set; }
    }
}
