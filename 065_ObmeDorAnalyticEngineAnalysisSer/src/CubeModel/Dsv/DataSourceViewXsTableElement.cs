/*
 * XML shape of one table in the data source view schema: the xs name plus msprop attributes for
 * its friendly name, database table and schema, table type and query details, with its columns
 * held in a nested complex type.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsTableElement
	{
		[XmlAttribute("FriendlyName", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
		public string FriendlyName { get; set; }

		[XmlAttribute("DbTableName", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
		public string DbTableName { get; set; }

		[XmlAttribute("TableType", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
		public string TableType { get; set; }

		[XmlAttribute("DbSchemaName", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
		public string DbSchemaName { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		/// <summary>
		/// String attributes left null are not written, so query attributes appear only on tables
		/// that set them.
		/// </summary>
		[XmlAttribute("QueryBuilder", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
		public string QueryBuilder { get; set; }

		[XmlAttribute("QueryDefinition", Namespace = "urn:schemas-microsoft-com:xml-msprop")]
		public string QueryDefinition { get; set; }

		[XmlElement("complexType", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsColumnSequenceComplexType ComplexType { get; set; }
	}
}
