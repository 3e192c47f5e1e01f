/*
 * Declares one operation that profiles a single column of a warehouse table through a supplied
 * command executor, under a cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IColumnProfiler
	{
		ColumnDataInfo ProfileColumn(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
	}
}
