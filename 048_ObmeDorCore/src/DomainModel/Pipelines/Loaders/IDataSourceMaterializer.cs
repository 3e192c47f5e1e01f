/*
 * Declares the load modes for moving a source-backed pipeline into the warehouse: full load,
 * incremental load, delete capture, partitioned load and active-range partitioned load. Every
 * method takes the pipeline, its source table materialization definition, a MaterializeSourceInfo,
 * a warehouse command executor, retry settings, a logger and a cancellation token; the modes
 * differ in the extra inputs that select which data is read. All five return void, so any outcome
 * surfaces through the objects passed in or through exceptions.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceMaterializer
{
        /// <summary>
        /// Takes an IFullLoadReason, so the caller has already settled on a full load before
        /// calling.
        /// </summary>
        void MaterializeWithFullLoad(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        IFullLoadReason fullLoadReason,
        IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Incremental load bounded by the timestamp column settings, the last IncrementalTimestamp and
    /// an ActiveRange; with the delete and active-range partition modes, one of three here that
    /// take ModelProcessOptions.
    /// </summary>
    void MaterializeWithIncremental(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalLoadTimestampColumnSettings timestampColumnSettings,
        IncrementalTimestamp timestamp,
        ActiveRange activeRange,
        IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor,
        ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Takes no parameter resolver, unlike the full, incremental and partition modes; the deletes
    /// are bounded by the deletesCapturedTo warehouse timestamp.
    /// </summary>
    void MaterializeDeletes(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        WarehouseTimeStamp deletesCapturedTo,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor,
        ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Partitioned full load: combines a PartitionConfiguration with a full-load reason.
    /// </summary>
    void MaterializeWithPartitions(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        IFullLoadReason fullLoadReason,
        IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Partitioned variant with no full-load reason, taking ModelProcessOptions instead.
    /// </summary>
    void MaterializeActiveRangeWithPartitions(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ModelProcessOptions modelProcessOptions,
        ILogger logger,
        CancellationToken cancellationToken);
}
