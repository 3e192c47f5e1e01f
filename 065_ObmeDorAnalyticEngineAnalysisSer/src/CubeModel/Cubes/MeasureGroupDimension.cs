/*
 * XML shape of how a measure group relates to a cube dimension. The kind of relationship is held
 * as an enum and written as the xsi:type attribute through the string TypeAttribute. One class
 * therefore covers every kind while the XML still names it.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class MeasureGroupDimension
	{
		/// <summary>
		/// The serializer ignores this; TypeAttribute carries its value.
		/// </summary>
		[XmlIgnore]
		public MeasureGroupDimensionType MeasureGroupDimensionType { get; set; }

		[XmlAttribute(AttributeName = "type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
		public string TypeAttribute
		{
			get => MeasureGroupDimensionType.ToString();
			set
			{
				// Parsing is case-sensitive, and numeric strings also parse. Any other unknown
				// text throws, so deserialization fails rather than keeping the previous kind.
				if (Enum.TryParse(value, false, out MeasureGroupDimensionType measureGroupDimensionType))
				{
					MeasureGroupDimensionType = measureGroupDimensionType;
				}
				else
				{
					throw new ArgumentException("Unable to parse enum value");
				}
			}
		}

		[XmlArrayItem("Annotation")]
		[XmlArray("Annotations")]
		public Annotation[] Annotations { get; set; }

		[XmlElement("CubeDimensionID")]
		public string CubeDimensionId { get; set; }

		[XmlArrayItem("Attribute")]
		[XmlArray("Attributes")]
		public MeasureGroupAttribute[] Attributes { get; set; }

		[XmlElement("MeasureGroupID")]
		public string MeasureGroupId { get; set; }

		[XmlElement("Cardinality")]
		public string Cardinality { get; set; }

		[XmlElement("IntermediateCubeDimensionID")]
		public string IntermediateCubeDimensionId { get; set; }

		[XmlElement("IntermediateGranularityAttributeID")]
		public string IntermediateGranularityAttributeId { get; set; }

		[XmlElement("Materialization")]
		public string Materialization { get; set; }

		/// <summary>
		/// Needed by XmlSerializer; the kind stays at the enum's default until set.
		/// </summary>
		public MeasureGroupDimension() { }

		public MeasureGroupDimension(MeasureGroupDimensionType measureGroupDimensionType) => MeasureGroupDimensionType = measureGroupDimensionType;
	}
}
