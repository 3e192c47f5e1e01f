/*
 * xs:choice listing table elements; minOccurs 0 and maxOccurs unbounded are written unless
 * replaced or set to null.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsTableChoice
	{
		[XmlAttribute("minOccurs")]
		public string MinOccurs { get; set; } = "0";

		[XmlAttribute("maxOccurs")]
		public string MaxOccurs { get; set; } = "unbounded";

		[XmlElement("element", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsTableElement[] Elements { get; set; }
	}
}
