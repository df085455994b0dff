// Stand-in of the InControl input library: StandInDevice, a plain gamepad that the start or a test
// attaches (InputManager.AttachDevice) and whose controls it presses, as StandInInput presses keys.
// A control pressed or released between frames reads as just pressed or just released in the next
// frame.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class StandInDevice : InputDevice
    {
        readonly HashSet<InputControlType> m_held = new HashSet<InputControlType>();
        readonly Dictionary<InputControlType, int> m_downFrame = new Dictionary<InputControlType, int>();
        readonly Dictionary<InputControlType, int> m_upFrame = new Dictionary<InputControlType, int>();

        public void SetControl(InputControlType control, bool pressed)
        {
            if (pressed ? m_held.Add(control) : m_held.Remove(control))
            {
                (pressed ? m_downFrame : m_upFrame)[control] = Time.frameCount + 1;
            }
        }

        // Presses and releases the control: it reads as just pressed in the next frame only.
        public void TapControl(InputControlType control)
        {
            SetControl(control, true);
            SetControl(control, false);
        }

        bool InThisFrame(Dictionary<InputControlType, int> frames, InputControlType control)
        {
            int frame;
            return frames.TryGetValue(control, out frame) && frame == Time.frameCount;
        }

        internal override float ReadControl(InputControlType control)
        {
            return m_held.Contains(control) || InThisFrame(m_downFrame, control) ? 1f : 0f;
        }

        internal override float ReadLastControl(InputControlType control)
        {
            return !InThisFrame(m_downFrame, control) && (m_held.Contains(control) || InThisFrame(m_upFrame, control)) ? 1f : 0f;
        }
    }
}
