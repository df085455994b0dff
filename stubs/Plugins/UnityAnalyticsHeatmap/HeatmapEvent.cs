// Stand-in of the Unity Analytics Heatmap library: HeatmapEvent. Nothing is sent anywhere; the last
// events are kept in memory (LastEvents, newest last, at most MaxKept) so a test can read them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace UnityAnalyticsHeatmap
{
    public static class HeatmapEvent
    {
        public struct Sent
        {
            public string eventName;
            public Vector3 position;
            public float time;
            public Dictionary<string, object> options;
        }

        const int MaxKept = 256;

        static readonly List<Sent> s_lastEvents = new List<Sent>();

        /// <summary>For tests: the events sent most recently, newest last.</summary>
        public static List<Sent> LastEvents
        {
            get { return s_lastEvents; }
        }

        public static AnalyticsResult Send(string eventName, Vector3 v, float time, Dictionary<string, object> options)
        {
            Sent sent;
            sent.eventName = eventName;
            sent.position = v;
            sent.time = time;
            sent.options = options == null ? null : new Dictionary<string, object>(options);
            s_lastEvents.Add(sent);
            if (s_lastEvents.Count > MaxKept)
            {
                s_lastEvents.RemoveAt(0);
            }
            return AnalyticsResult.Ok;
        }
    }
}
