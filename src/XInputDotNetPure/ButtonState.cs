/*
 * Whether a controller button is pressed or released.
 */
namespace XInputDotNetPure
{
    public enum ButtonState
    {
        Pressed,
        Released
    }
}
