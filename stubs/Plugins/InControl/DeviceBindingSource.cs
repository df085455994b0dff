// Stand-in of the InControl input library: DeviceBindingSource, a gamepad control, read from the
// device (released on the null device, which InputManager gives while no gamepad is attached).
namespace InControl
{
    public class DeviceBindingSource : BindingSource
    {
        public DeviceBindingSource(InputControlType control)
        {
            Control = control;
        }

        public InputControlType Control { get; private set; }

        public override string Name
        {
            get { return Control.ToString(); }
        }

        public override string DeviceName
        {
            get { return "Controller"; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.DeviceBindingSource; }
        }

        public override float GetValue(InputDevice inputDevice)
        {
            return inputDevice == null ? 0f : inputDevice.ReadControl(Control);
        }

        internal override float GetLastValue(InputDevice inputDevice)
        {
            return inputDevice == null ? 0f : inputDevice.ReadLastControl(Control);
        }

        internal override bool SameAs(BindingSource other)
        {
            DeviceBindingSource device = other as DeviceBindingSource;
            return device != null && device.Control == Control;
        }

        internal override int ValueHash()
        {
            return 3 + (int)Control * 31;
        }

        internal override string Encode()
        {
            return "D:" + Control;
        }
    }
}
