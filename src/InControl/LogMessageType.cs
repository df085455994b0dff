/*
 * Log severities whose numeric values rise from Info (0) through Warning (1) to Error (2).
 */
namespace InControl
{
    public enum LogMessageType
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }
}
