/*
 * Holds a log message template with its arguments; the params array is stored as passed, so
 * callers can give the arguments inline.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class XmlaCommandLogMessage
    {
        public XmlaCommandLogMessage(string messageTemplate, params object[] messageArguments)
        {
            MessageTemplate = messageTemplate;
            MessageArguments = messageArguments;
        }

        public string MessageTemplate { get; private set; }

        public object[] MessageArguments { get; private set; }
    }
}
