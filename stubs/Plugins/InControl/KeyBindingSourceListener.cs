// Stand-in of the InControl input library: the keyboard listener of a listening action. It captures
// the first key that went down in the current frame, as a one-key binding.
namespace InControl
{
    internal class KeyBindingSourceListener : BindingSourceListener
    {
        public void Reset()
        {
        }

        public BindingSource Listen(BindingListenOptions listenOptions, InputDevice device)
        {
            foreach (Key key in KeyTable.ListenableKeys)
            {
                if (KeyTable.WentDown(key))
                {
                    return new KeyBindingSource(key);
                }
            }
            return null;
        }
    }
}
