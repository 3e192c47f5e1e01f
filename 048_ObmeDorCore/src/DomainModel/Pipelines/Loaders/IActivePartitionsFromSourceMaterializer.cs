/*
 * Materializes the active partitions of a source-backed pipeline into the warehouse. Both methods
 * take the same materialization definition, partition configuration, per-partition load info list,
 * parameter resolver, command executor, retry settings, logger and cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IActivePartitionsFromSourceMaterializer
{
    void Materialize(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Differs from Materialize only by the extra ModelProcessOptions parameter and the
    /// timestamp-preserving name.
    /// </summary>
    void MaterializePreservingTimestamps(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);
}
