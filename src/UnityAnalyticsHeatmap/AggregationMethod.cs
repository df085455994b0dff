/*
 * Ways of combining heatmap points that share a location.
 */
namespace UnityAnalyticsHeatmap
{
    public enum AggregationMethod
    {
        Increment,
        Cumulative,
        Average,
        Max,
        Min,
        First,
        Last,
        Percentile
    }
}
