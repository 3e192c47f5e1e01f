// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from this code base's callers: writes the
// XMLA Batch element that wraps commands sent to the server in one request.
using System.Xml;

namespace Microsoft.AnalysisServices
{
    public class Scripter
    {
        /// <summary>The XMLA engine namespace commands are written in.</summary>
        public const string EngineNamespace = "http://schemas.microsoft.com/analysisservices/2003/engine";

        public static void WriteStartBatch(XmlWriter writer, bool transaction)
        {
            writer.WriteStartElement("Batch", EngineNamespace);
            if (!transaction)
            {
                writer.WriteAttributeString("Transaction", "false");
            }
        }

        public static void WriteEndBatch(XmlWriter writer)
        {
            writer.WriteEndElement();
        }
    }
}
