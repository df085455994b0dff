/*
 * Plane a heatmap is drawn in, named by its two axes.
 */
namespace UnityAnalyticsHeatmap
{
    public enum RenderDirection
    {
        YZ,
        XZ,
        XY
    }
}
