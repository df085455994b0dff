// Stand-in of the Unity engine: UnityEventBase, the listener list shared by every UnityEvent.
// Only runtime listeners exist (no inspector-made persistent calls); Invoke calls them in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_listeners = new List<Delegate>();

        protected void AddDelegate(Delegate call)
        {
            if (call != null) m_listeners.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            int i = m_listeners.IndexOf(call);
            if (i >= 0) m_listeners.RemoveAt(i);
        }

        // A copy, so that a listener may add or remove listeners while the event runs.
        protected Delegate[] Snapshot() => m_listeners.ToArray();

        public void RemoveAllListeners() => m_listeners.Clear();
    }
}
