/*
 * xs:unique constraint made of a selector XPath and one or more field XPaths.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsUnique
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("ConstraintName", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
		public string ConstraintName { get; set; }

		/// <summary>
		/// A plain bool, so it is always written, as false when never set.
		/// </summary>
		[XmlAttribute("PrimaryKey", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
		public bool PrimaryKey { get; set; }

		[XmlElement("selector", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsSelector Selector { get; set; }

		[XmlElement("field", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsSelector[] Fields { get; set; }
	}
}
