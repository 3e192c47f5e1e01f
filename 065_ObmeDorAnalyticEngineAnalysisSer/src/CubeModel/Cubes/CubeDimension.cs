/*
 * XML shape of a dimension inside a cube, pointing to a database dimension by id and listing the
 * attributes and hierarchies it uses.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class CubeDimension : NamedObject
	{
		[XmlArrayItem("Translation")]
		[XmlArray("Translations")]
		public Translation[] Translations { get; set; }

		[XmlElement("DimensionID")]
		public string DimensionId { get; set; }

		[XmlArrayItem("Attribute")]
		[XmlArray("Attributes")]
		public CubeDimensionAttribute[] Attributes { get; set; }

		[XmlArrayItem("Hierarchy")]
		[XmlArray("Hierarchies")]
		public CubeDimensionHierarchy[] Hierarchies { get; set; }

		/// <summary>
		/// Kept as a string, so its text is written exactly as set.
		/// </summary>
		[XmlElement("Visible")]
		public string Visible { get; set; }
	}
}
