/*
 * Nine anchor positions: top, center and bottom for each of left, center and right.
 */
namespace InControl
{
    public enum TouchControlAnchor
    {
        TopLeft,
        CenterLeft,
        BottomLeft,
        TopCenter,
        Center,
        BottomCenter,
        TopRight,
        CenterRight,
        BottomRight
    }
}
