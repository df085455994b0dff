// Stand-in of Unity's event system: RaycastResult (one hit of a UI raycast).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
