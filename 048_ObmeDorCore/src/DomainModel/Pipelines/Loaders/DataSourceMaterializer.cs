/*
 * Carries out one materialization mode per call by first recording it on the caller's
 * MaterializeSourceInfo, logging it at Debug level, then handing the work to one of five injected
 * specialist materializers. The full, incremental and partition methods each put a new load-info
 * object into LoadInfo and pass that same object to the delegate, which fills it in. The deletes
 * method leaves LoadInfo alone and writes the delegate's returned count into RowsDeleted instead.
 * Because the flags are set before delegating, MaterializeSourceInfo already shows the attempted
 * mode if the delegate throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using IncrementalLoad;
using Parameters;
using Processing;
using Processing.Jobs;
using Relational;
using Warehouse;

public class DataSourceMaterializer : IDataSourceMaterializer
{
    private IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer;
    private IIncrementalFromSourceMaterializer incrementalFromSourceMaterializer;
    private IDeletesFromSourceMaterializer deletesFromSourceMaterializer;
    private IActivePartitionsFromSourceMaterializer activePartitionsFromSourceMaterializer;
    private IAllPartitionsFromSourceMaterializer allPartitionsFromSourceMaterializer;

    /// <summary>
    /// Each dependency covers exactly one entry point; the class adds no state of its own beyond
    /// these references.
    /// </summary>
    public DataSourceMaterializer(IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer,
        IIncrementalFromSourceMaterializer incrementalFromSourceMaterializer,
        IDeletesFromSourceMaterializer deletesFromSourceMaterializer,
        IActivePartitionsFromSourceMaterializer activePartitionsFromSourceMaterializer,
        IAllPartitionsFromSourceMaterializer allPartitionsFromSourceMaterializer)
    {
        this.fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
        this.incrementalFromSourceMaterializer = incrementalFromSourceMaterializer;
        this.deletesFromSourceMaterializer = deletesFromSourceMaterializer;
        this.activePartitionsFromSourceMaterializer = activePartitionsFromSourceMaterializer;
        this.allPartitionsFromSourceMaterializer = allPartitionsFromSourceMaterializer;
    }

    public void MaterializeWithFullLoad(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        IFullLoadReason fullLoadReason, IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor, IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger, CancellationToken cancellationToken)
    {
        // The new MaterializeInfo replaces whatever LoadInfo held before, so a reused
        // MaterializeSourceInfo does not keep results from an earlier load.
        var materializeInfo = new MaterializeInfo();
        materializeSourceInfo.LoadInfo = materializeInfo;
        materializeSourceInfo.FullLoadReason = fullLoadReason;
        // Marks the run as non-incremental, while the incremental method sets this to true; the
        // partition methods leave it unchanged.
        materializeSourceInfo.IncrementalLoad = false;
        LogFullLoad(fullLoadReason, logger);

        this.fullLoadFromSourceMaterializer.MaterializeFullLoad(pipeline, materializationDefinition, parameterResolver,
            materializeInfo, commandExecutor, pipelineRetrySettings, logger, cancellationToken);
    }

    public void MaterializeWithIncremental(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalLoadTimestampColumnSettings timestampColumnSettings, IncrementalTimestamp timestamp,
        ActiveRange activeRange, IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor, ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
    {
        var materializeInfo = new MaterializeInfo();
        // FullLoadReason is not touched here, so a value set earlier on the same
        // MaterializeSourceInfo stays in place.
        materializeSourceInfo.LoadInfo = materializeInfo;
        materializeSourceInfo.IncrementalLoad = true;
        LogIncrementalLoad(logger);

        this.incrementalFromSourceMaterializer.MaterializeIncrementalLoad(pipeline, materializationDefinition,
            timestampColumnSettings, timestamp, activeRange, parameterResolver, materializeInfo,
            commandExecutor, modelProcessOptions, pipelineRetrySettings, logger, cancellationToken);
    }

    public void MaterializeDeletes(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, WarehouseTimeStamp deletesCapturedTo,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor, ModelProcessOptions modelProcessOptions,
        IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
    {
        // The flag is set before the delegate runs, so it stays true even if reading the deletes
        // fails.
        materializeSourceInfo.SynchronizingSourceDeletes = true;
        LogSourceDeletes(logger);

        // Unlike the other delegates, this one receives the whole MaterializeSourceInfo and also
        // returns the row count stored in RowsDeleted.
        materializeSourceInfo.RowsDeleted = this.deletesFromSourceMaterializer.MaterializeSourceDeletes(pipeline, materializationDefinition,
            deletesCapturedTo, materializeSourceInfo, commandExecutor, modelProcessOptions, pipelineRetrySettings, logger, cancellationToken);
    }

    public void MaterializeWithPartitions(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, PartitionConfiguration partitionConfig,
        IFullLoadReason fullLoadReason, IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor, IPipelineRetrySettings pipelineRetrySettings,
        ILogger logger, CancellationToken cancellationToken)
    {
        // The list starts empty and is the same instance stored in LoadInfo, so entries the
        // delegate adds for each partition are visible through MaterializeSourceInfo.
        var partitionLoadInfo = new List<PartitionLoadInfo>();
        materializeSourceInfo.LoadInfo = partitionLoadInfo;
        materializeSourceInfo.FullLoadReason = fullLoadReason;
        LogFullLoadAllPartitions(fullLoadReason, logger);

        this.allPartitionsFromSourceMaterializer.MaterializeWithPartitions(pipeline, materializationDefinition,
            partitionConfig, partitionLoadInfo, parameterResolver, commandExecutor, pipelineRetrySettings, logger, cancellationToken);
    }

    public void MaterializeActiveRangeWithPartitions(IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, PartitionConfiguration partitionConfig,
        IParameterResolver parameterResolver, MaterializeSourceInfo materializeSourceInfo,
        IWarehouseCommandExecutor commandExecutor, IPipelineRetrySettings pipelineRetrySettings,
        ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
    {
        var partitionLoadInfo = new List<PartitionLoadInfo>();
        materializeSourceInfo.LoadInfo = partitionLoadInfo;
        LogActivePartitionLoad(logger);

        // Staging keys decide the strategy: with at least one key the timestamp-preserving path
        // runs and also gets modelProcessOptions; with none the plain path runs, and
        // modelProcessOptions goes unused.
        if (materializationDefinition.Schemas.StagingKeys.Any())
        {
            materializeSourceInfo.PreservingTimestamps = true;

            this.activePartitionsFromSourceMaterializer.MaterializePreservingTimestamps(pipeline, materializationDefinition,
                partitionConfig, partitionLoadInfo, parameterResolver, commandExecutor, pipelineRetrySettings, modelProcessOptions, logger,
                cancellationToken);
        }
        else
        {
            materializeSourceInfo.PreservingTimestamps = false;

            this.activePartitionsFromSourceMaterializer.Materialize(pipeline, materializationDefinition,
                partitionConfig, partitionLoadInfo, parameterResolver, commandExecutor, pipelineRetrySettings, logger, cancellationToken);
        }
    }

    /// <summary>
    /// The :l format specifier makes Serilog render the message string without quotes. If
    /// fullLoadReason is null, the null-conditional gives null and the message ends after
    /// "Performing full load: ".
    /// </summary>
    private static void LogFullLoad(IFullLoadReason? fullLoadReason, ILogger logger)
    {
        logger.Debug("{IncrementalLoadStatus:l}", "Performing full load: " + fullLoadReason?.ReasonText);
    }

    private static void LogIncrementalLoad(ILogger logger)
    {
        logger.Debug("{IncrementalLoadStatus:l}", "Performing incremental load");
    }
    
    private static void LogSourceDeletes(ILogger logger)
    {
        logger.Debug("{IncrementalLoadStatus:l}", $"Performing source deletes");
    }

    private static void LogActivePartitionLoad(ILogger logger)
    {
        logger.Debug("{IncrementalLoadStatus:l}", $"Performing partitioned load for active partitions");
    }

    /// <summary>
    /// Same null handling as LogFullLoad: a missing reason leaves only the prefix text.
    /// </summary>
    private static void LogFullLoadAllPartitions(IFullLoadReason? fullLoadReason, ILogger logger)
    {
        logger.Debug("{IncrementalLoadStatus:l}", "Performing full load for all partitions: " + fullLoadReason?.ReasonText);
    }
}
