/*
 * Produces a ColumnDataInfo for one column by running the counts profiler and then the values
 * profiler. Both use the same executor and cancellation token. Null and null-or-empty counts are
 * derived by subtracting the profiled counts from the row count.
 */
using System.Threading;

using Autofac.AttributeExtensions;

using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;


namespace ObmeDor.Core.Relational.Profiling;


[SingleInstance(As = new[] { typeof(IInnerColumnProfiler) })]
public class InnerColumnProfiler : IInnerColumnProfiler
{
	private IColumnCountsProfiler _columnCountsProfiler;
	private IColumnValuesProfiler _columnValuesProfiler;

	public InnerColumnProfiler(IColumnCountsProfiler columnCountsProfiler, IColumnValuesProfiler columnValuesProfiler)
	{
		_columnCountsProfiler = columnCountsProfiler;
		_columnValuesProfiler = columnValuesProfiler;
	}

	#region IColumnProfiler. Implementation

	public ColumnDataInfo ProfileColumn(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
	{
		// Columns of type BinaryDataType.Max skip both queries and get ColumnDataInfo.Empty.
		if(column.DataType.TypeEquals(BinaryDataType.Max))
			return ColumnDataInfo.Empty;

		ColumnCountsProfile profiledColumnCounts = _columnCountsProfiler.ProfileColumnCounts(tableId, column, commandExecutor, cancellationToken);
		ColumnValuesProfile profiledColumnValues = _columnValuesProfiler.ProfileColumnValues(tableId, column, commandExecutor, cancellationToken);

		return CreateProfilingResult(profiledColumnCounts, profiledColumnValues);
	}
	#endregion

	// ColumnDataInfo takes its arguments by position, so the order below matters. Example:
	// RowsCount 100, NotNullCount 90 and NotNullOrEmptyCount 85 give 10 nulls and 15 null-or-empty
	// values.
	private static ColumnDataInfo CreateProfilingResult(ColumnCountsProfile profiledColumnCounts, ColumnValuesProfile profiledColumnValues)
	{
		return new ColumnDataInfo(
			profiledColumnCounts.RowsCount,
			profiledColumnCounts.DistinctCount,
			(profiledColumnCounts.RowsCount - profiledColumnCounts.NotNullCount),
			(profiledColumnCounts.RowsCount - profiledColumnCounts.NotNullOrEmptyCount),
			profiledColumnCounts.MaxValue,
			profiledColumnCounts.IsIntValues,
			profiledColumnValues.SampleCounts);
	}
}
