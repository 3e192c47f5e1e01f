/*
 * One msdata:Relationship between two view tables, naming the parent table and its key and the
 * child table and its key.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    [XmlRoot(Namespace = "")]
    public class DataSourceViewXsRelationship
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("parent", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
        public string ParentTable { get; set; }

        [XmlAttribute("parentkey", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
        public string ParentKey { get; set; }

        [XmlAttribute("child", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
        public string ChildTable { get; set; }

        [XmlAttribute("childkey", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
        public string ChildKey { get; set; }

        /// <summary>
        /// Defaults to the text True, so a relationship is flagged as logical unless a caller sets
        /// another value, or sets null to drop the attribute.
        /// </summary>
        [XmlAttribute("IsLogical", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
        public string IsLogical { get; set; } = "True";
    }
}
