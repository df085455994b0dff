// Stand-in of the Unity engine: AnimationEvent, an event of a clip (its time in seconds and the function it
// calls) and the argument of that function (a plain holder).
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public AnimatorStateInfo animatorStateInfo { get; set; }
    }
}
