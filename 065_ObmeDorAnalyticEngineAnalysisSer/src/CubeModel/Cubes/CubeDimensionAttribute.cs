/*
 * XML element referencing one cube dimension attribute by its id.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class CubeDimensionAttribute
	{
		[XmlElement("AttributeID")]
		public string AttributeId { get; set; }
	}
}
