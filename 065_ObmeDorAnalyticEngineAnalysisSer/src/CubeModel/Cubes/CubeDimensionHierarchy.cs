/*
 * XML element referencing one cube dimension hierarchy by its id.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class CubeDimensionHierarchy
	{
		[XmlElement("HierarchyID")]
		public string HierarchyId { get; set; }
	}
}
