/*
 * Creates a pipeline's warehouse relationships in the reporting database, but only when
 * warehouse-reporting optimization is on and the pipeline is a reporting table. The generator
 * supplies the relationships, and the creation loop runs inside the retryable operation runner.
 */
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[SingleInstance(As = new[] { typeof(IWarehousePipelineRelationshipMaterializer) })]
public class WarehousePipelineRelationshipMaterializer : IWarehousePipelineRelationshipMaterializer
{
    private readonly IDataMigrationRetryableOperationRunner _retryableOperationRunner;
    private readonly IPipelineWarehouseRelationshipGenerator _warehouseRelationshipGenerator;

    public WarehousePipelineRelationshipMaterializer(
        IDataMigrationRetryableOperationRunner retryableOperationRunner,
        IPipelineWarehouseRelationshipGenerator warehouseRelationshipGenerator)
    {
        _retryableOperationRunner = retryableOperationRunner;
        _warehouseRelationshipGenerator = warehouseRelationshipGenerator;
    }

    public void MaterializeRelationships(IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider, ILogger logger, CancellationToken cancellationToken)
    {
        if (!optimizeForWarehouseReportingProvider.OptimizeForWarehouseReporting)
        {
            return;
        }

        // This is the same test the generator applies to primary-key pipelines, here applied to
        // the foreign-key side. As a result, both ends of a created relationship are reporting
        // tables.
        if (!pipeline.ForReporting || pipeline.GetDerivedMaterializationMode() != WarehouseMaterializationMode.Table)
        {
            return;
        }

        var warehouseRelationships = _warehouseRelationshipGenerator.GenerateWarehouseRelationships(pipeline, logger);
        // The sequence goes unenumerated into the retried action, so each attempt enumerates it
        // again, regenerating the relationships. Any repeated attempt also requests relationships
        // that an earlier attempt already created.
        _retryableOperationRunner.RunWithRetry(ct => MaterializeRelationshipsInner(warehouseRelationships, commandExecutor, logger, ct), logger, cancellationToken);
    }

    private static void MaterializeRelationshipsInner(IEnumerable<WarehouseRelationship> relationships, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken)
    {
        relationships
            .ForEach(relationship =>
            {
                commandExecutor.CreateRelationship(relationship, logger, cancellationToken);
            });
    }
}
