/*
 * XML element holding a maximum length restriction value as text.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsMaxLength
	{
		[XmlAttribute("value")]
		public string Value { get; set; }
	}
}
