// Stand-in of the Unity engine: UnityAction delegates (zero and one argument).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
