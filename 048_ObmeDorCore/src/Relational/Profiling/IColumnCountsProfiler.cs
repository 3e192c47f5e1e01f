/*
 * Profiles counts for one column of a table, with the warehouse command executor and a
 * cancellation token passed in each call.
 */
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling
{
    public interface IColumnCountsProfiler
    {
        ColumnCountsProfile ProfileColumnCounts(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
    }
}
