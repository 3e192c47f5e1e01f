/*
 * Per-column profiling counts, kept as longs, plus a list of value/count pairs that starts null.
 * SValueCount stores each value as object, so values of any type may appear in that list.
 */
namespace ObmeDor.SerializationModel
{
	public class SColumnDataInfo
	{
		public long RowsCount { get; set; }
		public long DistinctCount { get; set; }
		public long NullCount { get; set; }
		public long NullOrEmptyCount { get; set; }
		public IList<SValueCount> ValueCounts { get; set; }
		public long MaxValue { get; set; }
		public bool IsIntValues { get; set; }
	}

	public class SValueCount
	{
		public SValueCount(object value, long count)
		{
			Value = value;
			Count = count;
		}

		public object Value { get; set; }
		public long Count { get; set; }
	}
}
