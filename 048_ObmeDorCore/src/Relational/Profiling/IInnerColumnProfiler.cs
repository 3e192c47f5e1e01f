using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling
{
	/// <summary>
	/// Profiles one column of a warehouse table (its counts and its values) with the queries run
	/// straight away; the column profiler wraps it.
	/// </summary>
	public interface IInnerColumnProfiler
	{
		ColumnDataInfo ProfileColumn(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
	}
}
