// Stand-in of the InControl input library: InputManager, the device list. No gamepad is attached
// unless the start or a test attaches one (a StandInDevice); ActiveDevice is the first attached
// device, or the null device.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public static class InputManager
    {
        static readonly List<InputDevice> s_attached = new List<InputDevice>();
        static readonly ReadOnlyCollection<InputDevice> s_devices = new ReadOnlyCollection<InputDevice>(s_attached);

        public static ReadOnlyCollection<InputDevice> Devices
        {
            get { return s_devices; }
        }

        public static InputDevice ActiveDevice
        {
            get { return s_attached.Count > 0 ? s_attached[0] : InputDevice.Null; }
        }

        public static void AttachDevice(InputDevice inputDevice)
        {
            if (inputDevice && !s_attached.Contains(inputDevice))
            {
                s_attached.Add(inputDevice);
            }
        }

        public static void DetachDevice(InputDevice inputDevice)
        {
            s_attached.Remove(inputDevice);
        }
    }
}
