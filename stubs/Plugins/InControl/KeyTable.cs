// Stand-in of the InControl input library: the table joining each Key to its display name and to
// the engine's KeyCodes (a side-less modifier such as Key.Shift is down when either side is).
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    internal static class KeyTable
    {
        static readonly Dictionary<Key, string> s_names = new Dictionary<Key, string>();
        static readonly Dictionary<Key, KeyCode[]> s_codes = new Dictionary<Key, KeyCode[]>();

        static void Add(Key key, string name, params KeyCode[] codes)
        {
            s_names[key] = name;
            s_codes[key] = codes;
        }

        static KeyTable()
        {
            Add(Key.Shift, "Shift", KeyCode.LeftShift, KeyCode.RightShift);
            Add(Key.Alt, "Alt", KeyCode.LeftAlt, KeyCode.RightAlt);
            Add(Key.Command, "Command", KeyCode.LeftCommand, KeyCode.RightCommand);
            Add(Key.Control, "Control", KeyCode.LeftControl, KeyCode.RightControl);
            Add(Key.LeftShift, "Left Shift", KeyCode.LeftShift);
            Add(Key.LeftAlt, "Left Alt", KeyCode.LeftAlt);
            Add(Key.LeftCommand, "Left Command", KeyCode.LeftCommand);
            Add(Key.LeftControl, "Left Control", KeyCode.LeftControl);
            Add(Key.RightShift, "Right Shift", KeyCode.RightShift);
            Add(Key.RightAlt, "Right Alt", KeyCode.RightAlt);
            Add(Key.RightCommand, "Right Command", KeyCode.RightCommand);
            Add(Key.RightControl, "Right Control", KeyCode.RightControl);
            Add(Key.Escape, "Escape", KeyCode.Escape);
            for (int i = 0; i < 15; i++)
            {
                Add(Key.F1 + i, "F" + (i + 1), KeyCode.F1 + i);
            }
            for (int i = 0; i < 10; i++)
            {
                Add(Key.Key0 + i, i.ToString(), KeyCode.Alpha0 + i);
                Add(Key.Pad0 + i, "Num " + i, KeyCode.Keypad0 + i);
            }
            for (int i = 0; i < 26; i++)
            {
                Add(Key.A + i, ((char)('A' + i)).ToString(), KeyCode.A + i);
            }
            Add(Key.Backquote, "Backquote", KeyCode.BackQuote);
            Add(Key.Minus, "Minus", KeyCode.Minus);
            Add(Key.Equals, "Equals", KeyCode.Equals);
            Add(Key.Backspace, "Backspace", KeyCode.Backspace);
            Add(Key.Tab, "Tab", KeyCode.Tab);
            Add(Key.LeftBracket, "Left Bracket", KeyCode.LeftBracket);
            Add(Key.RightBracket, "Right Bracket", KeyCode.RightBracket);
            Add(Key.Backslash, "Backslash", KeyCode.Backslash);
            Add(Key.Semicolon, "Semicolon", KeyCode.Semicolon);
            Add(Key.Quote, "Quote", KeyCode.Quote);
            Add(Key.Return, "Return", KeyCode.Return);
            Add(Key.Comma, "Comma", KeyCode.Comma);
            Add(Key.Period, "Period", KeyCode.Period);
            Add(Key.Slash, "Slash", KeyCode.Slash);
            Add(Key.Space, "Space", KeyCode.Space);
            Add(Key.Insert, "Insert", KeyCode.Insert);
            Add(Key.Delete, "Delete", KeyCode.Delete);
            Add(Key.Home, "Home", KeyCode.Home);
            Add(Key.End, "End", KeyCode.End);
            Add(Key.PageUp, "Page Up", KeyCode.PageUp);
            Add(Key.PageDown, "Page Down", KeyCode.PageDown);
            Add(Key.LeftArrow, "Left Arrow", KeyCode.LeftArrow);
            Add(Key.RightArrow, "Right Arrow", KeyCode.RightArrow);
            Add(Key.UpArrow, "Up Arrow", KeyCode.UpArrow);
            Add(Key.DownArrow, "Down Arrow", KeyCode.DownArrow);
            Add(Key.Numlock, "Num Lock", KeyCode.Numlock);
            Add(Key.PadDivide, "Pad Divide", KeyCode.KeypadDivide);
            Add(Key.PadMultiply, "Pad Multiply", KeyCode.KeypadMultiply);
            Add(Key.PadMinus, "Pad Minus", KeyCode.KeypadMinus);
            Add(Key.PadPlus, "Pad Plus", KeyCode.KeypadPlus);
            Add(Key.PadEnter, "Pad Enter", KeyCode.KeypadEnter);
            Add(Key.PadPeriod, "Pad Period", KeyCode.KeypadPeriod);
            Add(Key.PadEquals, "Pad Equals", KeyCode.KeypadEquals);
            Add(Key.CapsLock, "Caps Lock", KeyCode.CapsLock);
        }

        /// <summary>Every key that a listening action can capture, side-specific modifiers included.</summary>
        internal static IEnumerable<Key> ListenableKeys
        {
            get
            {
                foreach (Key key in s_codes.Keys)
                {
                    if (key != Key.Shift && key != Key.Alt && key != Key.Command && key != Key.Control)
                    {
                        yield return key;
                    }
                }
            }
        }

        internal static string Name(Key key)
        {
            string name;
            return s_names.TryGetValue(key, out name) ? name : key.ToString();
        }

        /// <summary>Down in the current frame (held, or pressed this frame even if released again).</summary>
        internal static bool IsDown(Key key)
        {
            KeyCode[] codes;
            if (!s_codes.TryGetValue(key, out codes))
            {
                return false;
            }
            foreach (KeyCode code in codes)
            {
                if (Input.GetKey(code) || Input.GetKeyDown(code))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Went down in the current frame.</summary>
        internal static bool WentDown(Key key)
        {
            KeyCode[] codes;
            if (!s_codes.TryGetValue(key, out codes))
            {
                return false;
            }
            foreach (KeyCode code in codes)
            {
                if (Input.GetKeyDown(code))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Was down in the previous frame: held on or released now, without a new press this frame.</summary>
        internal static bool WasDown(Key key)
        {
            KeyCode[] codes;
            if (!s_codes.TryGetValue(key, out codes))
            {
                return false;
            }
            foreach (KeyCode code in codes)
            {
                if (!Input.GetKeyDown(code) && (Input.GetKey(code) || Input.GetKeyUp(code)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
