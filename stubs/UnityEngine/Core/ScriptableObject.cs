// Stand-in of the Unity engine: ScriptableObject (a data object; CreateInstance runs its Awake and OnEnable).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            Cloner.InitSerialized(so);
            Messages.Send(so, Messages.Awake);
            Messages.Send(so, Messages.OnEnable);
            return so;
        }
    }
}
