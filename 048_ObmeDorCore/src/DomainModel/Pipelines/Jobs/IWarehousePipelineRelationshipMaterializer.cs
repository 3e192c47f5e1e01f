/*
 * Materializes relationships for one pipeline; the command executor, reporting-optimization
 * provider, logger and cancellation token are passed per call rather than held.
 */
using System.Threading;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IWarehousePipelineRelationshipMaterializer
{
    void MaterializeRelationships(
        IPipeline pipeline,
        IWarehouseCommandExecutor commandExecutor,
        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider,
        ILogger logger,
        CancellationToken cancellationToken
        );
}
