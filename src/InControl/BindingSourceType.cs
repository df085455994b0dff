/*
 * Kinds of binding source, with None at zero as the unset value.
 */
namespace InControl
{
    public enum BindingSourceType
    {
        None = 0,
        DeviceBindingSource,
        KeyBindingSource,
        MouseBindingSource,
        UnknownDeviceBindingSource
    }
}
