/*
 * Links a column id to its attribute and measure analytics settings.
 */
namespace ObmeDor.SerializationModel
{
	public class SColumnAnalytics
	{
		public SColumnId ColumnId { get; set; }
		public SAttributeAnalytics AttributeAnalytics { get; set; }
		public SMeasureAnalytics MeasureAnalytics { get; set; }
	}
}
