/*
 * XML shape of a measure group attribute, linking an attribute id to its key columns.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class MeasureGroupAttribute
	{
		[XmlElement("AttributeID")]
		public string AttributeId { get; set; }

		[XmlArrayItem("KeyColumn")]
		[XmlArray("KeyColumns")]
		public DataItem[] KeyColumns { get; set; }

		[XmlElement("Type")]
		public MeasureGroupAttributeType AttributeType { get; set; }

		/// <summary>
		/// Type is written only for values other than Regular.
		/// </summary>
		public bool ShouldSerializeAttributeType() => AttributeType != MeasureGroupAttributeType.Regular;
	}
}
