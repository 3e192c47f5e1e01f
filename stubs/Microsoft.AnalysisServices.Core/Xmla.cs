// Stand-in for Microsoft.AnalysisServices.Core (SSAS client object model base, not served), written from this code
// base's callers: the results of an XMLA command a server ran, with the errors and warnings it reported.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.AnalysisServices
{
    public sealed class XmlaResultCollection : IEnumerable<XmlaResult>
    {
        private readonly List<XmlaResult> _results = new List<XmlaResult>();

        public int Count => _results.Count;

        public XmlaResult this[int index] => _results[index];

        public void Add(XmlaResult result) => _results.Add(result);

        public bool ContainsErrors
        {
            get
            {
                foreach (var result in _results)
                {
                    foreach (var message in result.Messages)
                    {
                        if (message is XmlaError)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public IEnumerator<XmlaResult> GetEnumerator() => _results.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class XmlaResult
    {
        public string Value { get; set; }

        public XmlaMessageCollection Messages { get; } = new XmlaMessageCollection();
    }

    public sealed class XmlaMessageCollection : IEnumerable<XmlaMessage>
    {
        private readonly List<XmlaMessage> _messages = new List<XmlaMessage>();

        public int Count => _messages.Count;

        public void Add(XmlaMessage message) => _messages.Add(message);

        public IEnumerator<XmlaMessage> GetEnumerator() => _messages.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class XmlaMessage
    {
        public string Description { get; set; }
        public string Source { get; set; }
        public string HelpFile { get; set; }
    }

    public sealed class XmlaError : XmlaMessage
    {
        public int ErrorCode { get; set; }
        public string ErrorType { get; set; }
        public string CallStack { get; set; }
    }

    public sealed class XmlaWarning : XmlaMessage
    {
        public int WarningCode { get; set; }
    }
}
