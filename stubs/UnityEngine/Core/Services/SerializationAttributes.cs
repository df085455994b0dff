// Stand-in of the Unity engine: serialisation attributes (SerializeField, HideInInspector, FormerlySerializedAs,
// Scripting.Preserve) and the serialisation callback interface.
// SerializeField marks private fields that JsonUtility (and Instantiate's field copy) must treat as serialised.
using System;

namespace UnityEngine
{
    // Like the engine's, these two carry no target restriction (the game also puts them on classes and delegates).
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

namespace UnityEngine.Scripting
{
    // Keeps code from being stripped by the engine's linker; nothing to do here.
    public class PreserveAttribute : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        readonly string m_oldName;

        public FormerlySerializedAsAttribute(string oldName) { m_oldName = oldName; }

        public string oldName => m_oldName;
    }
}
