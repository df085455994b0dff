// Stand-in of the InControl input library: DeviceBindingSource, a gamepad control. No gamepad is
// ever attached in the stand-in (InputManager.Devices is empty), so it always reads released.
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
            return 0f;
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
