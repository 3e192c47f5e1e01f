/*
 * xs:restriction naming a base type, optionally limited by a maxLength element.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsTypeRestriction
	{
		[XmlAttribute("base")]
		public string Base { get; set; }

		[XmlElement("maxLength", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsMaxLength MaxLength { get; set; }
	}
}
