// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from 030's CubeLastUpdatedTimeProvider: an XMLA
// request sent straight to the server. No Analysis Services host is here to answer, so sending fails as connecting does.
using System.IO;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    public enum XmlaRequestType
    {
        Undefined = 0,
        Execute = 1,
        Discover = 2,
    }

    public partial class Server
    {
        public XmlReader SendXmlaRequest(XmlaRequestType requestType, TextReader requestReader)
        {
            throw new Microsoft.AnalysisServices.ConnectionException(
                $"A connection cannot be made to '{Name}'. Ensure that the server is running.");
        }
    }
}
