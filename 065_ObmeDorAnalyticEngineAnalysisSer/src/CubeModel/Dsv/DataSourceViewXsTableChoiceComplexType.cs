/*
 * xs:complexType that wraps the table choice inside the root schema element.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsTableChoiceComplexType
	{
		[XmlElement("choice", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsTableChoice Choice { get; set; }
	}
}
