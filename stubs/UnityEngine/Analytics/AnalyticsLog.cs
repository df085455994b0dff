// Stand-in of the Unity engine, test control: the last analytics custom events, for tests to read.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class AnalyticsLog
    {
        /// <summary>How many of the last events are kept.</summary>
        public const int Capacity = 1000;

        static readonly List<KeyValuePair<string, Dictionary<string, object>>> s_events =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>The kept events, oldest first: the event name and a copy of its data.</summary>
        public static IReadOnlyList<KeyValuePair<string, Dictionary<string, object>>> Events { get { return s_events; } }

        public static void Clear() { s_events.Clear(); }

        internal static void Add(string name, IDictionary<string, object> data)
        {
            var copy = data != null ? new Dictionary<string, object>(data) : new Dictionary<string, object>();
            s_events.Add(new KeyValuePair<string, Dictionary<string, object>>(name, copy));
            if (s_events.Count > Capacity) s_events.RemoveAt(0);
        }
    }
}
