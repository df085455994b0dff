// Stand-in of the Unity engine: the controls through which the start and the tests feed Input
// (keys, mouse buttons and position, scroll, typed text, axes, virtual buttons, joystick names),
// and the end-of-frame hook that ends the one-frame "Down"/"Up" answers.

namespace UnityEngine.StandIn
{
    public static class StandInInput
    {
        // Pressing a key that is up makes GetKeyDown true until the end of the frame; releasing a held key
        // makes GetKeyUp/GetMouseButtonUp true until the end of the frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                if (Input.s_Held.Add(key)) Input.s_Down.Add(key);
            }
            else if (Input.s_Held.Remove(key))
            {
                Input.s_Up.Add(key);
            }
        }

        // Presses and releases the key: GetKeyDown answers true for the next frame, GetKey stays false.
        public static void TapKey(KeyCode key)
        {
            SetKey(key, true);
            SetKey(key, false);
        }

        public static void SetMouseButton(int button, bool pressed) => SetKey(Input.MouseKey(button), pressed);

        public static void SetMousePosition(Vector3 position) => Input.s_MousePosition = position;

        // Scroll of this frame only.
        public static void SetScrollDelta(Vector2 delta) => Input.s_ScrollDelta = delta;

        // Characters typed this frame (Input.inputString).
        public static void TypeText(string text) => Input.s_InputString += text ?? "";

        // An axis keeps its value until set again (or cleared, giving the default answer back).
        public static void SetAxis(string axisName, float value) => Input.s_Axes[axisName] = value;

        public static void ClearAxis(string axisName) => Input.s_Axes.Remove(axisName);

        // A virtual button by its name (for GetButtonDown).
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed)
            {
                if (Input.s_ButtonsHeld.Add(buttonName)) Input.s_ButtonsDown.Add(buttonName);
            }
            else if (Input.s_ButtonsHeld.Remove(buttonName))
            {
                Input.s_ButtonsUp.Add(buttonName);
            }
        }

        public static void SetJoystickNames(params string[] names) => Input.s_JoystickNames = names ?? new string[0];

        // The per-frame hook: the player loop calls it once at the end of every frame.
        public static void EndFrame()
        {
            Input.s_Down.Clear();
            Input.s_Up.Clear();
            Input.s_ButtonsDown.Clear();
            Input.s_ButtonsUp.Clear();
            Input.s_ScrollDelta = Vector2.zero;
            Input.s_InputString = "";
        }

        // Everything back to the start: nothing pressed, no axes, mouse at (0, 0), no joysticks.
        public static void Reset()
        {
            Input.s_Held.Clear();
            Input.s_ButtonsHeld.Clear();
            Input.s_Axes.Clear();
            Input.s_MousePosition = Vector3.zero;
            Input.s_JoystickNames = new string[0];
            EndFrame();
        }
    }
}
