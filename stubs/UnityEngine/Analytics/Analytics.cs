// Stand-in of the Unity engine: UnityEngine.Analytics (custom events are not sent anywhere; each is answered
// Ok and kept in UnityEngine.StandIn.AnalyticsLog, where a test can read it).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            UnityEngine.StandIn.AnalyticsLog.Add(customEventName, eventData);
            return AnalyticsResult.Ok;
        }
    }

    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform,
    }
}
