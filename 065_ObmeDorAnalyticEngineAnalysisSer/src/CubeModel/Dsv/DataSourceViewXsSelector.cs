/*
 * XML element carrying an XPath expression, used for selectors and fields.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsSelector
	{
		[XmlAttribute("xpath")]
		public string XPath { get; set; }
	}
}
