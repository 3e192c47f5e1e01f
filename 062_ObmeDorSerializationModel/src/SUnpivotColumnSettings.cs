/*
 * Maps one input column and its pivot key value to a measure column.
 */
namespace ObmeDor.SerializationModel
{
	public class SUnpivotColumnSettings
	{
		public SColumnId InputColumnId { get; set; }
		public string PivotKeyValue { get; set; }
		public SColumnReference MeasureColumn { get; set; }
	}
}
