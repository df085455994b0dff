// Stand-in of the InControl input library: MouseBindingSource, a mouse button, wheel direction or
// movement direction read from the engine's Input (GetMouseButton*, mouseScrollDelta, "Mouse X/Y").
using UnityEngine;

namespace InControl
{
    public class MouseBindingSource : BindingSource
    {
        public MouseBindingSource(Mouse mouseControl)
        {
            Control = mouseControl;
        }

        public Mouse Control { get; private set; }

        public override string Name
        {
            get
            {
                switch (Control)
                {
                    case Mouse.LeftButton: return "Left Mouse Button";
                    case Mouse.RightButton: return "Right Mouse Button";
                    case Mouse.MiddleButton: return "Middle Mouse Button";
                    case Mouse.NegativeX: return "Negative Mouse X";
                    case Mouse.PositiveX: return "Positive Mouse X";
                    case Mouse.NegativeY: return "Negative Mouse Y";
                    case Mouse.PositiveY: return "Positive Mouse Y";
                    case Mouse.PositiveScrollWheel: return "Positive Scroll Wheel";
                    case Mouse.NegativeScrollWheel: return "Negative Scroll Wheel";
                    default: return "Mouse " + Control;
                }
            }
        }

        public override string DeviceName
        {
            get { return "Mouse"; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.MouseBindingSource; }
        }

        /// <summary>
        /// The engine's mouse button index of a button control, or -1. The engine knows buttons 0 to
        /// 6 only, so Button8 and Button9 are never down.
        /// </summary>
        internal static int ButtonIndex(Mouse control)
        {
            switch (control)
            {
                case Mouse.LeftButton: return 0;
                case Mouse.RightButton: return 1;
                case Mouse.MiddleButton: return 2;
                case Mouse.Button4: return 3;
                case Mouse.Button5: return 4;
                case Mouse.Button6: return 5;
                case Mouse.Button7: return 6;
                default: return -1;
            }
        }

        /// <summary>The positive part of a signed reading for a direction control.</summary>
        static float Directed(float reading, bool positive)
        {
            float value = positive ? reading : -reading;
            return value > 0f ? value : 0f;
        }

        public override float GetValue(InputDevice inputDevice)
        {
            int button = ButtonIndex(Control);
            if (button >= 0)
            {
                return Input.GetMouseButton(button) || Input.GetMouseButtonDown(button) ? 1f : 0f;
            }
            switch (Control)
            {
                case Mouse.PositiveScrollWheel: return Directed(Input.mouseScrollDelta.y, true);
                case Mouse.NegativeScrollWheel: return Directed(Input.mouseScrollDelta.y, false);
                case Mouse.PositiveX: return Directed(Input.GetAxisRaw("Mouse X"), true);
                case Mouse.NegativeX: return Directed(Input.GetAxisRaw("Mouse X"), false);
                case Mouse.PositiveY: return Directed(Input.GetAxisRaw("Mouse Y"), true);
                case Mouse.NegativeY: return Directed(Input.GetAxisRaw("Mouse Y"), false);
            }
            return 0f;
        }

        /// <summary>
        /// Buttons are known from their Down/Up frames; wheel and movement are per-frame deltas whose
        /// previous reading the engine does not keep, so they count as 0 there.
        /// </summary>
        internal override float GetLastValue(InputDevice inputDevice)
        {
            int button = ButtonIndex(Control);
            if (button >= 0)
            {
                bool wasDown = !Input.GetMouseButtonDown(button) && (Input.GetMouseButton(button) || Input.GetMouseButtonUp(button));
                return wasDown ? 1f : 0f;
            }
            return 0f;
        }

        internal override bool SameAs(BindingSource other)
        {
            MouseBindingSource mouse = other as MouseBindingSource;
            return mouse != null && mouse.Control == Control;
        }

        internal override int ValueHash()
        {
            return 2 + (int)Control * 31;
        }

        internal override string Encode()
        {
            return "M:" + Control;
        }
    }
}
