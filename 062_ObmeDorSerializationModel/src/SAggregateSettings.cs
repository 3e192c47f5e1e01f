/*
 * Settings for an aggregate step: per-column aggregations (an empty list, not null, by default)
 * plus row-count, primary-key and template parts.
 */
namespace ObmeDor.SerializationModel
{
	public class SAggregateSettings
	{
		public IList<SAggregation> Aggregations { get; set; } = new List<SAggregation>();
		public SRowCountAggregation RowCountSettings { get; set; }
		public SPrimaryKeyAggregation PrimaryKeySettings { get; set; }
		public SAggregationTemplate Template { get; set; }
	}
}
