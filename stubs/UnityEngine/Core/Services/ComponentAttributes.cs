// Stand-in of the Unity engine: attributes the game puts on its component classes
// (RequireComponent, DisallowMultipleComponent, AddComponentMenu, ExecuteInEditMode, SelectionBase, ImageEffectOpaque).
using System;

namespace UnityEngine
{
    // The object model reads the constructor's argument to add the required component first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class AddComponentMenu : Attribute
    {
        readonly string m_AddComponentMenu;

        public AddComponentMenu(string menuName) { m_AddComponentMenu = menuName; }

        public string componentMenu => m_AddComponentMenu;
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class SelectionBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public sealed class ImageEffectOpaque : Attribute { }
}
