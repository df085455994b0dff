// Stand-in of the Steamworks.NET library: Callback<T>, a registered handler of a Steam callback.
// Callbacks are only delivered by SteamAPI.RunCallbacks after a successful Init, which never happens.
namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate m_func;

        Callback(DispatchDelegate func)
        {
            m_func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}
