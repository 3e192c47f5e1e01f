/*
 * Measure settings for a column: name, enabled and hidden flags, aggregation type and format
 * string.
 */
namespace ObmeDor.SerializationModel
{
	public class SMeasureAnalytics
	{
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public SAggregationType AggregationType { get; set; }
		public string FormatString { get; set; }
		public bool IsHidden { get; set; }
	}
}
