// Stand-in of the Unity engine: delivery of the trigger messages (OnTriggerEnter/Stay/Exit, with a Collider
// argument or none) to every script of an object, disabled ones included, as the engine does. An exception
// from a script is logged and delivery goes on.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    internal static class TriggerMessages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Send(GameObject go, string message, Collider other)
        {
            if (go == null) return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m;
                if (!s_Methods.TryGetValue((mb.GetType(), message), out m))
                {
                    m = Messages.FindMethod(mb.GetType(), message, 1) ?? Messages.FindMethod(mb.GetType(), message, 0);
                    s_Methods[(mb.GetType(), message)] = m;
                }
                if (m != null) Messages.Call(mb, m, m.GetParameters().Length == 1 ? new object[] { other } : null);
            }
        }
    }
}
