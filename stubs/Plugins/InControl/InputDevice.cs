// Stand-in of the InControl input library: InputDevice. InputDevice.Null (InputManager.ActiveDevice
// while no gamepad is attached) has nothing pressed; a StandInDevice is a gamepad that a test presses.
namespace InControl
{
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        protected InputDevice()
        {
        }

        /// <summary>A device counts as present when it is not null and not the null device.</summary>
        public static implicit operator bool(InputDevice device)
        {
            return !ReferenceEquals(device, null) && !ReferenceEquals(device, Null);
        }

        /// <summary>The reading of one of the device's controls; the null device has none.</summary>
        internal virtual float ReadControl(InputControlType control)
        {
            return 0f;
        }

        /// <summary>The control's reading in the previous frame.</summary>
        internal virtual float ReadLastControl(InputControlType control)
        {
            return 0f;
        }

        /// <summary>Rumble: the null device has no motors.</summary>
        public void Vibrate(float leftMotor, float rightMotor)
        {
        }

        public void Vibrate(float intensity)
        {
            Vibrate(intensity, intensity);
        }
    }
}
