// Stand-in of the InControl input library: the mouse listener of a listening action (when the listen
// options include mouse buttons). It captures a button that went down in the current frame, or the
// wheel turned in the current frame.
using UnityEngine;

namespace InControl
{
    internal class MouseBindingSourceListener : BindingSourceListener
    {
        static readonly Mouse[] s_buttons =
        {
            Mouse.LeftButton, Mouse.RightButton, Mouse.MiddleButton, Mouse.Button4, Mouse.Button5,
            Mouse.Button6, Mouse.Button7
        };

        public void Reset()
        {
        }

        public BindingSource Listen(BindingListenOptions listenOptions, InputDevice device)
        {
            if (!listenOptions.IncludeMouseButtons)
            {
                return null;
            }
            foreach (Mouse button in s_buttons)
            {
                if (Input.GetMouseButtonDown(MouseBindingSource.ButtonIndex(button)))
                {
                    return new MouseBindingSource(button);
                }
            }
            float wheel = Input.mouseScrollDelta.y;
            if (wheel > 0f)
            {
                return new MouseBindingSource(Mouse.PositiveScrollWheel);
            }
            if (wheel < 0f)
            {
                return new MouseBindingSource(Mouse.NegativeScrollWheel);
            }
            return null;
        }
    }
}
