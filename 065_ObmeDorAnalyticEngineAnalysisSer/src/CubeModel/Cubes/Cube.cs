/*
 * Serializable cube definition for XmlSerializer. Each property maps to a same-named element, and
 * each array is written as a plural wrapper element holding singular items, such as Dimensions
 * containing Dimension elements.
 */
using System.Xml.Serialization;
using ObmeDor.Core.Analytics;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class Cube : NamedObject
	{
		/// <summary>
		/// Written as a plain integer element; no culture name conversion happens here.
		/// </summary>
		[XmlElement("Language")]
		public int Language { get; set; }

		[XmlArrayItem("Dimension")]
		[XmlArray("Dimensions")]
		public CubeDimension[] Dimensions { get; set; }

		[XmlArrayItem("MeasureGroup")]
		[XmlArray("MeasureGroups")]
		public MeasureGroup[] MeasureGroups { get; set; }

		[XmlElement("Source")]
		public Binding Source { get; set; }

		[XmlElement("StorageMode")]
		public StorageMode StorageMode { get; set; }

		[XmlElement("ProactiveCaching")]
		public ProactiveCaching ProactiveCaching { get; set; }

		[XmlArrayItem("Translation")]
		[XmlArray("Translations")]
		public Translation[] Translations { get; set; }

		[XmlArrayItem("CubePermission")]
		[XmlArray("CubePermissions")]
		public CubePermission[] CubePermissions { get; set; }

		[XmlElement("ScriptErrorHandlingMode")]
		public ScriptErrorHandlingMode ScriptErrorHandlingMode { get; set; }
	}
}
