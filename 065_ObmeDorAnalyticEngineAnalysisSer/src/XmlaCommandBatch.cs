/*
 * Groups XMLA command strings with the log messages that go with them. The commands are copied
 * into a list at construction, while the message array is kept as passed.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class XmlaCommandBatch
    {
        public XmlaCommandBatch(IEnumerable<string> xmlaCommands, params XmlaCommandLogMessage[] logMessages)
        {
            XmlaCommands = xmlaCommands.ToList();
            LogMessages = logMessages;
        }

        public IReadOnlyList<string> XmlaCommands { get; private set; }

        public IReadOnlyList<XmlaCommandLogMessage> LogMessages { get; private set; }
    }
}
