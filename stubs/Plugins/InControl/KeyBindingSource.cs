// Stand-in of the InControl input library: KeyBindingSource, a keyboard key combo read from the
// engine's Input (UnityEngine.Input.GetKey and its Down/Up frames).
namespace InControl
{
    public class KeyBindingSource : BindingSource
    {
        public KeyBindingSource(params Key[] keys)
        {
            Control = new KeyCombo(keys);
        }

        public KeyBindingSource(KeyCombo keyCombo)
        {
            Control = keyCombo;
        }

        public KeyCombo Control { get; private set; }

        public override string Name
        {
            get { return Control.ToString(); }
        }

        public override string DeviceName
        {
            get { return "Keyboard"; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.KeyBindingSource; }
        }

        public override float GetValue(InputDevice inputDevice)
        {
            return Control.IsDown ? 1f : 0f;
        }

        internal override float GetLastValue(InputDevice inputDevice)
        {
            return Control.WasDown ? 1f : 0f;
        }

        internal override bool SameAs(BindingSource other)
        {
            KeyBindingSource keys = other as KeyBindingSource;
            return keys != null && Control.SameKeys(keys.Control);
        }

        internal override int ValueHash()
        {
            return 1 + Control.KeyHash();
        }

        internal override string Encode()
        {
            string[] names = new string[Control.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = Control.Get(i).ToString();
            }
            return "K:" + string.Join("+", names);
        }
    }
}
