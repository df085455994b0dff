/*
 * Pairs a log message's text with its severity type.
 */
namespace InControl
{
    public struct LogMessage
    {
        public string text;


        public LogMessageType type;
    }
}
