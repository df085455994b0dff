// Stand-in of the Unity engine: HideFlags (a plain flag value kept on each Object).
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        NotEditable = 8,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
