/*
 * Data source entry for the database: connection string, managed provider, timeout text and the
 * impersonation settings used to connect.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class DataSource : NamedObject
    {
        [XmlElement("ConnectionString")]
        public string ConnectionString { get; set; }

        [XmlElement("ImpersonationInfo")]
        public DataSourceImpersonationInfo ImpersonationInfo { get; set; }

        [XmlElement("ManagedProvider")]
        public string ManagedProvider { get; set; }

        /// <summary>
        /// Written as the xsi:type attribute and defaults to RelationalDataSource, so new instances
        /// are marked relational unless a caller replaces the value.
        /// </summary>
        [XmlAttribute(AttributeName = "type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string TypeAttribute { get; set; } = "RelationalDataSource";

        [XmlElement("Timeout")]
        public string Timeout { get; set; }
    }
}
