using System.Xml;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    /// <summary>
    /// Carries only namespace declarations, so the diffgram element is written empty with the
    /// msdata and diffgr prefixes.
    /// </summary>
    public class DataSourceViewSchemaDiffgram
    {
        /// <summary>
        /// This is a necessary workaround for .Net bug with setting XmlSerialzierNamespaces
        /// declaratively
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces { get; set; } = new XmlSerializerNamespaces(new[]
        {
            new XmlQualifiedName("msdata", "urn:schemas-microsoft-com:xml-msdata"),
            new XmlQualifiedName("diffgr", "urn:schemas-microsoft-com:xml-diffgram-v1")
        });
    }
}
