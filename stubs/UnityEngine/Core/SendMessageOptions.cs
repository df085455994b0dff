// Stand-in of the Unity engine: SendMessageOptions (whether GameObject.SendMessage needs a receiver).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
