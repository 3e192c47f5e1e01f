/*
 * XML shape of a measure, where XmlSerializer's ShouldSerialize methods leave some values out of
 * the output.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
	public class Measure : NamedObject
	{
		[XmlElement("DataType")]
		public CubeDataType DataType { get; set; }

		[System.ComponentModel.DefaultValue(AggregateFunction.Sum)]
		[XmlElement("AggregateFunction")]
		public AggregateFunction AggregateFunction { get; set; } = AggregateFunction.Sum;

		/// <summary>
		/// Omitted when Sum, which is also the initial value.
		/// </summary>
		public bool ShouldSerializeAggregateFunction() => AggregateFunction != AggregateFunction.Sum;

		[XmlElement("Source")]
		public DataItem Source { get; set; }

		[XmlElement("FormatString")]
		public string FormatString { get; set; }

		[XmlElement("Visible")]
		public bool Visible { get; set; }

		/// <summary>
		/// Written only when false. Because bool defaults to false, a new measure emits Visible
		/// false until it is set to true.
		/// </summary>
		public bool ShouldSerializeVisible() => !Visible;

		[XmlArrayItem("Translation")]
		[XmlArray("Translations")]
		public Translation[] Translations { get; set; }
	}
}
