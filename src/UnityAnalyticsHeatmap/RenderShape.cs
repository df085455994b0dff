/*
 * Shapes that can be used to draw heatmap points.
 */
namespace UnityAnalyticsHeatmap
{
    public enum RenderShape
    {
        Cube,
        Arrow,
        PointToPoint,
        Square,
        Triangle
    }
}
