// Stand-in of the Unity engine: AnimatorControllerParameter and its type, and AnimatorCullingMode.
namespace UnityEngine
{
    /// <summary>
    /// Parameter types and culling modes; this stub lacks Unity's CullCompletely culling mode.
    /// </summary>
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1 }

    public class AnimatorControllerParameter
    {
        internal int m_NameHash;

        public string name { get; set; } = "";
        public int nameHash { get { return m_NameHash != 0 ? m_NameHash : Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }
}
