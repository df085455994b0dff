// Stand-in of the Unity engine: physics enums (ForceMode, QueryTriggerInteraction, RigidbodyConstraints).
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public enum RigidbodyConstraints { None = 0 }
}
