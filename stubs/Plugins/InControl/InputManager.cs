// Stand-in of the InControl input library: InputManager, the device list. No gamepad is attached:
// Devices is empty and ActiveDevice is the null device.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public static class InputManager
    {
        static readonly ReadOnlyCollection<InputDevice> s_devices = new ReadOnlyCollection<InputDevice>(new List<InputDevice>());

        public static ReadOnlyCollection<InputDevice> Devices
        {
            get { return s_devices; }
        }

        public static InputDevice ActiveDevice
        {
            get { return InputDevice.Null; }
        }
    }
}
