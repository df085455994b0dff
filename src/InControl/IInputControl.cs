/*
 * Read-only press and change state of an input control, plus a settable Enabled flag.
 */
namespace InControl
{
    public interface IInputControl
    {
        bool HasChanged { get; }
        bool IsPressed { get; }


        bool WasPressed { get; }


        bool WasReleased { get; }


        bool Enabled { get; set; }
    }
}
