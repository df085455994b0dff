// Stand-in of the InControl input library: Mouse, the mouse controls a binding can name.
namespace InControl
{
    public enum Mouse
    {
        None,
        LeftButton,
        RightButton,
        MiddleButton,
        NegativeX,
        PositiveX,
        NegativeY,
        PositiveY,
        PositiveScrollWheel,
        NegativeScrollWheel,
        Button4,
        Button5,
        Button6,
        Button7,
        Button8,
        Button9
    }
}
