/*
 * Fills a warehouse table from a streamed data table through a command executor, using materialize
 * info, a logger and cancellation. It returns a long.
 */
using System.Data.Common;
using System.Threading;
using Serilog;
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Warehouse;

public interface ITablePopulator
{
    long Populate(MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ITableId tableId, IStreamDataTable dataTable, ILogger logger, CancellationToken cancellationToken);
}
