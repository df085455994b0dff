/*
 * One heatmap sample: position, rotation and destination vectors, plus density and time.
 */
using UnityEngine;

namespace UnityAnalyticsHeatmap
{
    public struct HeatPoint
    {
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 destination;
        public float density;
        public float time;
    }
}
