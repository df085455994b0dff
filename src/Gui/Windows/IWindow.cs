/*
 * Lets a window take part in closing through a bool result from OnClose.
 */
namespace Gui.Windows
{
    public interface IWindow
    {
        bool OnClose();
    }
}
