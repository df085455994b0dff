// Stand-in of the Unity engine: Animation (legacy), a component that plays nothing: isPlaying and Stop.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Stop() { isPlaying = false; }
    }
}
