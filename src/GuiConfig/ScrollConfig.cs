/*
 * Holds a shared scroll timing threshold in seconds.
 */
namespace GuiConfig
{
    class ScrollConfig
    {
        public const float TIMER_TRESHOLD = 0.15f;
    }
}
