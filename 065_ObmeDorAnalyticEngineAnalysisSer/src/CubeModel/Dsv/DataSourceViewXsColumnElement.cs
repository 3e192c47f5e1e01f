/*
 * Describes one column as an xs:element in the view's XSD: standard name, type and minOccurs
 * attributes, plus msprop and msdata extension attributes for the friendly name, database column
 * name, read-only flag and computed expression.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    public class DataSourceViewXsColumnElement
    {
        /// <summary>
        /// Parameterless constructor used by XmlSerializer when reading; it leaves MinOccurs null.
        /// </summary>
        public DataSourceViewXsColumnElement()
        {
            // Needed for deserialization
        }

        /// <summary>
        /// Mandatory columns leave MinOccurs null, so no minOccurs attribute is written and the
        /// schema default of one occurrence applies; optional columns get minOccurs="0".
        /// </summary>
        public DataSourceViewXsColumnElement(bool isMandatory)
        {
            MinOccurs = isMandatory ? null : "0";
        }

        [XmlAttribute("FriendlyName", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
        public string FriendlyName { get; set; }

        [XmlAttribute("DbColumnName", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
        public string DbColumnName { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("minOccurs")]
        public string MinOccurs { get; set; }

        [XmlAttribute("type")]
        public string DataType { get; set; }

        [XmlElement("simpleType", Namespace = "http://www.w3.org/2001/XMLSchema", Order = 0)]
        public DataSourceViewXsSimpleType SimpleType { get; set; }

        [XmlAttribute("ReadOnly", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
        public string ReadOnly { get; set; }

        [XmlAttribute("IsLogical", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
        public string IsLogical { get; set; }

        [XmlAttribute("ComputedColumnExpression", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
        public string ComputedColumnExpression { get; set; }
    }
}
