/*
 * Materializes a pipeline in the warehouse by a full load. It receives the command executor, the
 * source table id, the final warehouse schema, a timestamp, a logger and a cancellation token.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IFullLoadWarehouseMaterializer
    {
        void Materialize(IPipeline pipeline,
                         IWarehouseCommandExecutor executor,
                         ITableId sourceTable,
                         WarehouseTableSchema finalSchema,
                         WarehouseTimeStamp timestamp,
                         ILogger logger,
                         CancellationToken cancellationToken);
    }
}
