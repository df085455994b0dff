// Stand-in of the Unity engine: Input. It answers from key, mouse, axis and button states that the start or a
// test sets through UnityEngine.StandIn.StandInInput; "Down" and "Up" answers last exactly one frame
// (until StandInInput.EndFrame, which the player loop calls at the end of every frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Answers queries from the shared sets and maps that the input driver fills: held, down and up
    /// keys (mouse buttons kept as KeyCode.Mouse0 onward), named virtual buttons and axes, with key
    /// names turned into KeyCodes through a fixed table.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static readonly HashSet<string> s_ButtonsHeld = new HashSet<string>();
        internal static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        internal static readonly HashSet<string> s_ButtonsUp = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;
        internal static Vector2 s_ScrollDelta;
        internal static string s_InputString = "";
        internal static string[] s_JoystickNames = new string[0];

        public static Vector3 mousePosition => s_MousePosition;
        public static Vector2 mouseScrollDelta => s_ScrollDelta;
        public static string inputString => s_InputString;
        public static bool anyKeyDown => s_Down.Count > 0 || s_ButtonsDown.Count > 0;

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyDown(string name) => s_Down.Contains(KeyFromName(name));
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static bool GetMouseButton(int button) => s_Held.Contains(MouseKey(button));
        public static bool GetMouseButtonDown(int button) => s_Down.Contains(MouseKey(button));
        public static bool GetMouseButtonUp(int button) => s_Up.Contains(MouseKey(button));

        // Virtual buttons: "Submit" and "Cancel" also follow their usual keys, and "joystick [N] button B"
        // follows KeyCode.JoystickButtonB; any other name answers only from the states set by name.
        public static bool GetButton(string buttonName)
        {
            if (s_ButtonsHeld.Contains(buttonName)) return true;
            foreach (KeyCode k in ButtonKeys(buttonName))
                if (s_Held.Contains(k)) return true;
            // An unknown button name gives false here, where Unity throws ArgumentException for a
            // button not set up.
            return false;
        }

        public static bool GetButtonDown(string buttonName)
        {
            if (s_ButtonsDown.Contains(buttonName)) return true;
            foreach (KeyCode k in ButtonKeys(buttonName))
                if (s_Down.Contains(k)) return true;
            return false;
        }

        // An axis answers the value set by name; "Horizontal" and "Vertical", when not set, follow the
        // arrow keys and WASD. No smoothing.
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (s_Axes.TryGetValue(axisName, out float v)) return v;
            if (axisName == "Horizontal")
                return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
            if (axisName == "Vertical")
                return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
            // An axis that is not set, other than Horizontal or Vertical, gives 0 here, where
            // Unity throws ArgumentException.
            return 0f;
        }

        public static string[] GetJoystickNames() => (string[])s_JoystickNames.Clone();

        // Releases every key and button (without "Up" answers) and sets every axis to zero.
        public static void ResetInputAxes()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_ButtonsHeld.Clear();
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
            List<string> names = new List<string>(s_Axes.Keys);
            foreach (string n in names) s_Axes[n] = 0f;
        }

        internal static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 6) throw new ArgumentException("Invalid mouse button index.");
            return KeyCode.Mouse0 + button;
        }

        static IEnumerable<KeyCode> ButtonKeys(string buttonName)
        {
            if (buttonName == "Submit")
            {
                yield return KeyCode.Return;
                yield return KeyCode.KeypadEnter;
                yield return KeyCode.JoystickButton0;
            }
            else if (buttonName == "Cancel")
            {
                yield return KeyCode.Escape;
                yield return KeyCode.JoystickButton1;
            }
            else if (buttonName != null && buttonName.StartsWith("joystick ", StringComparison.Ordinal))
            {
                KeyCode k;
                if (TryJoystickButton(buttonName, out k)) yield return k;
            }
        }

        static bool TryJoystickButton(string name, out KeyCode key)
        {
            key = KeyCode.None;
            string[] parts = name.Split(' ');
            int b;
            if (parts.Length >= 3 && parts[parts.Length - 2] == "button" && int.TryParse(parts[parts.Length - 1], out b) && b >= 0 && b < 20)
            {
                // The joystick number is ignored: "joystick 2 button 3" gives JoystickButton3
                // here, where Unity gives Joystick2Button3.
                key = KeyCode.JoystickButton0 + b;
                return true;
            }
            return false;
        }

        static readonly Dictionary<string, KeyCode> s_Names = BuildNames();

        static Dictionary<string, KeyCode> BuildNames()
        {
            Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
            for (int i = 0; i < 26; i++) d[((char)('a' + i)).ToString()] = KeyCode.A + i;
            for (int i = 0; i < 10; i++)
            {
                d[i.ToString()] = KeyCode.Alpha0 + i;
                d["[" + i + "]"] = KeyCode.Keypad0 + i;
            }
            for (int i = 0; i < 15; i++) d["f" + (i + 1)] = KeyCode.F1 + i;
            for (int i = 0; i < 7; i++) d["mouse " + i] = KeyCode.Mouse0 + i;
            d["space"] = KeyCode.Space;
            d["return"] = KeyCode.Return;
            d["enter"] = KeyCode.KeypadEnter;
            d["escape"] = KeyCode.Escape;
            d["tab"] = KeyCode.Tab;
            d["backspace"] = KeyCode.Backspace;
            d["delete"] = KeyCode.Delete;
            d["insert"] = KeyCode.Insert;
            d["home"] = KeyCode.Home;
            d["end"] = KeyCode.End;
            d["page up"] = KeyCode.PageUp;
            d["page down"] = KeyCode.PageDown;
            d["up"] = KeyCode.UpArrow;
            d["down"] = KeyCode.DownArrow;
            d["left"] = KeyCode.LeftArrow;
            d["right"] = KeyCode.RightArrow;
            d["left shift"] = KeyCode.LeftShift;
            d["right shift"] = KeyCode.RightShift;
            d["left ctrl"] = KeyCode.LeftControl;
            d["right ctrl"] = KeyCode.RightControl;
            d["left alt"] = KeyCode.LeftAlt;
            d["right alt"] = KeyCode.RightAlt;
            d["[+]"] = KeyCode.KeypadPlus;
            d["[-]"] = KeyCode.KeypadMinus;
            d["[*]"] = KeyCode.KeypadMultiply;
            d["[/]"] = KeyCode.KeypadDivide;
            d["[.]"] = KeyCode.KeypadPeriod;
            return d;
        }

        // Unity's key names ("a", "1", "space", "left shift", "[1]", "f1", "mouse 0", "joystick button 0"...).
        internal static KeyCode KeyFromName(string name)
        {
            KeyCode k;
            if (name != null && s_Names.TryGetValue(name, out k)) return k;
            if (name != null && TryJoystickButton(name, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
