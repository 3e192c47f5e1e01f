/*
 * Relationship entries in the msdata namespace, written as repeated elements with no enclosing
 * wrapper element.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    public class DataSourceViewXsAppInfo
    {
        [XmlElement("Relationship", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
        public DataSourceViewXsRelationship[] Relationships { get; set; }
    }
}
