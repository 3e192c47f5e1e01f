/*
 * Returns a ColumnDataInfo profile for a column of a table when needed, using the given warehouse
 * command executor.
 */
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling
{
    public interface IColumnDataInfoProvider
    {
        ColumnDataInfo GetDataInfoProfileIfNeeded(IColumn column, ITableId tableId, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
    }
}
