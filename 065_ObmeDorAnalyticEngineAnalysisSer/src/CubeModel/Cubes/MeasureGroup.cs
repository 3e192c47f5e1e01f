/*
 * XML shape of a measure group: its measures, the dimensions it relates to, its partitions, and
 * its storage, processing, caching and error settings. Arrays become plural wrapper elements
 * holding singular items.
 */
using System.Xml.Serialization;
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class MeasureGroup : NamedObject
	{
		[XmlArrayItem("Translation")]
		[XmlArray("Translations")]
		public Translation[] Translations { get; set; }

		[XmlArrayItem("Measure")]
		[XmlArray("Measures")]
		public Measure[] Measures { get; set; }

		/// <summary>
		/// StorageMode and ProcessingMode have no ShouldSerialize method, so they are always
		/// written, default values included.
		/// </summary>
		[XmlElement("StorageMode")]
		public StorageMode StorageMode { get; set; }

		[XmlElement("ProcessingMode")]
		public ProcessingMode ProcessingMode { get; set; }

		[XmlArrayItem("Dimension")]
		[XmlArray("Dimensions")]
		public MeasureGroupDimension[] Dimensions { get; set; }

		[XmlArrayItem("Partition")]
		[XmlArray("Partitions")]
		public Partition[] Partitions { get; set; }

		[XmlElement("ProactiveCaching")]
		public ProactiveCaching ProactiveCaching { get; set; }

		[XmlElement("ErrorConfiguration")]
		public ErrorConfiguration ErrorConfiguration { get; set; }
	}
}
