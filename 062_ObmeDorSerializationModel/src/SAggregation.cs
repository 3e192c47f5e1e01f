/*
 * One column aggregation: its type, the target column id, and update options.
 */
namespace ObmeDor.SerializationModel
{
	public class SAggregation
	{
		public SColumnAggregationType AggregationType { get; set; }
		public SColumnId ColumnId { get; set; }
		public SColumnUpdateOptions Options { get; set; }
	}
}
