/*
 * Contract for loading one source table into warehouse staging, with one method per load mode;
 * FromDataSourceMaterializer implements it. Every method takes retry settings, a logger and a
 * cancellation token, and returns a row count.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public interface IFromDataSourceMaterializer
{
    /// <summary>
    /// Reads all rows and writes them straight into the staging table.
    /// </summary>
    long MaterializeFullLoad(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, IParameterResolver parameterResolver,
        MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Reads only the rows picked by the incremental timestamp settings and merges them into
    /// staging through a temp table.
    /// </summary>
    long MaterializeIncrementalLoad(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        TimestampIncrementalLoadSettings timestampIncrementalLoadSettings, IncrementalTimestamp incrementalTimestamp,
        IParameterResolver parameterResolver, 
        MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ModelProcessOptions modelProcessOptions, 
        IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Reads the deletes captured up to deletesCapturedTo; modelProcessOptions shapes the staging
    /// warehouse schema.
    /// </summary>
    long MaterializeSourceDeletes(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        WarehouseTimeStamp deletesCapturedTo,
        MaterializeSourceInfo materializeInfo,
        IWarehouseCommandExecutor executor, ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Loads the rows of a single partition range.
    /// </summary>
    long MaterializePartition(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionDefinition partitionDefinition, IParameterResolver parameterResolver,
        PartitionLoadInfo loadInfo, IWarehouseCommandExecutor executor, 
        IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Like MaterializePartition, but the writer also receives a staging warehouse schema and the
    /// columns the first step unmaps.
    /// </summary>
    long MaterializePartitionPreservingTimestamps(
        IPipeline<IFromDataSourceLoader> pipeline, 
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionDefinition partitionDefinition, IParameterResolver parameterResolver,
        PartitionLoadInfo loadInfo, IWarehouseCommandExecutor executor, ModelProcessOptions modelProcessOptions, 
        IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken);

}
