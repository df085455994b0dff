// Stand-in of the Unity engine: MonoBehaviour.Invoke timers (scaled time), run after Update in the
// order of their due time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    internal static class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal bool done;
        }

        private static readonly List<Entry> s_All = new List<Entry>();

        internal static void Reset() { s_All.Clear(); }

        internal static void Add(MonoBehaviour owner, string method, float delay)
        {
            Entry e = new Entry();
            e.owner = owner;
            e.method = method;
            e.due = Time.Now + (delay > 0f ? delay : 0f);
            s_All.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            foreach (Entry e in s_All)
                if (e.owner == owner) e.done = true;
        }

        internal static void Run()
        {
            List<Entry> due = new List<Entry>();
            foreach (Entry e in s_All)
                if (!e.done && e.due <= Time.s_Time) due.Add(e);
            // OrderBy is stable: equal due times keep the order of the calls.
            foreach (Entry e in due.OrderBy(x => x.due))
            {
                if (e.done) continue;
                e.done = true;
                if (e.owner.m_Destroyed) continue;
                Messages.CallByName(e.owner, e.method);
            }
            s_All.RemoveAll(x => x.done);
        }
    }
}
