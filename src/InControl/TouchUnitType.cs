/*
 * Units for touch sizes and positions: percent or pixels.
 */
namespace InControl
{
    public enum TouchUnitType
    {
        Percent,
        Pixels,
    }
}
