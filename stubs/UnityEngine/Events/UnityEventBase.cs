// Stand-in of the Unity engine: UnityEventBase, the listener list shared by every UnityEvent.
// Runtime listeners (AddListener) and persistent calls (the listeners a scene or prefab sets in the
// inspector, added by the start through UnityEngine.StandIn.InspectorEvents): Invoke calls the
// persistent calls first, then the runtime listeners in the order they were added;
// RemoveAllListeners leaves the persistent calls; Instantiate points a persistent call whose target
// is inside the copied hierarchy at the copy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_listeners = new List<Delegate>();
        readonly List<PersistentCall> m_persistent = new List<PersistentCall>();

        // A call set in the inspector: target's method, with fixed arguments or (null) the event's own.
        [Serializable]
        internal sealed class PersistentCall
        {
            public Object target;
            public string method;
            public object[] args;
        }

        internal void AddPersistent(Object target, string method, object[] args)
        {
            m_persistent.Add(new PersistentCall { target = target, method = method, args = args });
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null) m_listeners.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            int i = m_listeners.IndexOf(call);
            if (i >= 0) m_listeners.RemoveAt(i);
        }

        // Runs the persistent calls (a destroyed target is skipped, as the engine does).
        protected void InvokePersistent(params object[] eventArgs)
        {
            foreach (PersistentCall call in m_persistent.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.args ?? eventArgs;
                MethodInfo m = null;
                foreach (MethodInfo candidate in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    if (candidate.Name == call.method && candidate.GetParameters().Length == args.Length) { m = candidate; break; }
                // A method without parameters set on an event that has some: called without them.
                if (m == null && call.args == null && (m = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null)) != null) args = new object[0];
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.method);
                m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        // A copy, so that a listener may add or remove listeners while the event runs.
        protected Delegate[] Snapshot() => m_listeners.ToArray();

        public void RemoveAllListeners() => m_listeners.Clear();
    }
}

namespace UnityEngine.StandIn
{
    // The inspector's part, for the start's scenes: a listener set on an event in the editor.
    public static class InspectorEvents
    {
        // `target`'s public method `method`, called with `args`, or with none: with the event's own
        // arguments (or none, when the method takes none).
        public static void AddPersistentListener(Events.UnityEventBase e, Object target, string method, params object[] args)
        {
            e.AddPersistent(target, method, args != null && args.Length > 0 ? args : null);
        }
    }
}
