/*
 * Listens for input binding sources; Reset clears state, Listen returns a BindingSource.
 */
namespace InControl
{
    public interface BindingSourceListener
    {
        void Reset();


        BindingSource Listen(BindingListenOptions listenOptions, InputDevice device);
    }
}
