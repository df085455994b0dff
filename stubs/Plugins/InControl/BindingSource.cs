// Stand-in of the InControl input library: BindingSource, one control bound to an action
// (a key combo, a mouse control or a gamepad control), compared by value.
namespace InControl
{
    public abstract class BindingSource : InputControlSource
    {
        public abstract string Name { get; }

        public abstract string DeviceName { get; }

        public abstract BindingSourceType BindingSourceType { get; }

        /// <summary>The control's reading in the current frame (0 when released).</summary>
        public abstract float GetValue(InputDevice inputDevice);

        public bool GetState(InputDevice inputDevice)
        {
            return GetValue(inputDevice) > 0f;
        }

        /// <summary>The control's reading in the previous frame.</summary>
        internal abstract float GetLastValue(InputDevice inputDevice);

        internal abstract bool SameAs(BindingSource other);

        internal abstract int ValueHash();

        /// <summary>Text form used by PlayerActionSet.Save, read back by Decode.</summary>
        internal abstract string Encode();

        internal static BindingSource Decode(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length < 3 || text[1] != ':')
            {
                return null;
            }
            string body = text.Substring(2);
            switch (text[0])
            {
                case 'K':
                {
                    string[] parts = body.Split('+');
                    Key[] keys = new Key[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (!System.Enum.TryParse(parts[i], out keys[i]))
                        {
                            return null;
                        }
                    }
                    KeyBindingSource source = new KeyBindingSource(keys);
                    return source.Control.Count > 0 ? source : null;
                }
                case 'M':
                {
                    Mouse mouse;
                    return System.Enum.TryParse(body, out mouse) && mouse != Mouse.None ? new MouseBindingSource(mouse) : null;
                }
                case 'D':
                {
                    InputControlType control;
                    return System.Enum.TryParse(body, out control) && control != InputControlType.None ? new DeviceBindingSource(control) : null;
                }
            }
            return null;
        }

        public override bool Equals(object obj)
        {
            BindingSource other = obj as BindingSource;
            return !ReferenceEquals(other, null) && SameAs(other);
        }

        public override int GetHashCode()
        {
            return ValueHash();
        }

        public static bool operator ==(BindingSource a, BindingSource b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.SameAs(b);
        }

        public static bool operator !=(BindingSource a, BindingSource b)
        {
            return !(a == b);
        }
    }
}
