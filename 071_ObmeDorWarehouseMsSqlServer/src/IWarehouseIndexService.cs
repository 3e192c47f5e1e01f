/*
 * Creates, drops and lists indexes on one warehouse table, each call taking a logger and a
 * cancellation token. GetIndexes returns the same MsSqlServerWarehouseIndex type that the create
 * and drop calls accept.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IWarehouseIndexService
    {
        void CreateIndex(
            ITableId table,
            MsSqlServerWarehouseIndex index,
            ILogger logger,
            CancellationToken cancellationToken);

        void DropIndex(ITableId table, MsSqlServerWarehouseIndex index, ILogger logger, CancellationToken cancellationToken);

        IReadOnlyList<MsSqlServerWarehouseIndex> GetIndexes(
            ITableId table,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
