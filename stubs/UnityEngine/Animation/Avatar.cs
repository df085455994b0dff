// Stand-in of the Unity engine: Avatar, an asset reference held by an Animator.
namespace UnityEngine
{
    public class Avatar : Object { }
}
