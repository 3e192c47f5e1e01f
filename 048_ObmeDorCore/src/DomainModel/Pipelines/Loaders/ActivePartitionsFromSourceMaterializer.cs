/*
 * Loads only a source table's active partitions into its staging table. It has a plain mode and a
 * mode that also passes a staging schema and the first pipeline step's unmapped columns. Both
 * public methods compute the partitions from the partition configuration and the process
 * timestamp, append one load-info record per partition to the caller's list, and then load the
 * partitions one after another. MaterializePartition wraps each load: it runs the load under the
 * retry strategy and keeps the load info's start, error and completion state current. The Inner
 * methods read the partition's data and pass it to the partitioned materializer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class ActivePartitionsFromSourceMaterializer : IActivePartitionsFromSourceMaterializer
{
    public ActivePartitionsFromSourceMaterializer(
        IPartitionedFromDataSourceMaterializer partitionedFromDataSourceMaterializer,
        IWarehouseSchemaBuilder warehouseSchemaBuilder,
        IFromDataSourceDataProvider dataProvider,
        IHasProcessTimestamp hasProcessTimestamp,
        IPartitionDateProvider partitionDateProvider,
        IDataSourceMaterializationRetry dataSourceMaterializationRetry)
    {
        this.partitionedFromDataSourceMaterializer = partitionedFromDataSourceMaterializer;
        this.warehouseSchemaBuilder = warehouseSchemaBuilder;
        this.dataProvider = dataProvider;
        this.hasProcessTimestamp = hasProcessTimestamp;
        this.partitionDateProvider = partitionDateProvider;
        this.dataSourceMaterializationRetry = dataSourceMaterializationRetry;
    }
    
    public void Materialize(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        // ToList runs the deferred Select once, so the PartitionLoadInfo objects added to
        // partitionInfos are the same objects that MaterializePartition later starts and
        // completes. Enumerating the query twice would build a second, separate set of infos.
        var parttionsToLoad = GetActivePartitions(partitionConfig).ToList();
        
        // The infos are appended before any load begins, so the caller's list holds every active
        // partition even when one load throws. A throw ends the ForEach, so the infos of later
        // partitions are never started.
        partitionInfos.AddRange(parttionsToLoad.Select(p => p.Info));

        // Materialise into staging table
        parttionsToLoad.ForEach(partition =>
        {
            // The row count that MaterializePartition returns is discarded here. The lambda uses
            // the token that Configure.Run hands it, not cancellationToken directly.
            MaterializePartition(
                ct => InnerMaterializePartition(
                    pipeline, materializationDefinition, partition.Definition, parameterResolver, partition.Info,
                    commandExecutor, logger, ct),
                partition.Info, pipelineRetrySettings, logger, cancellationToken);
        });
    }

    public void MaterializePreservingTimestamps(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        ModelProcessOptions modelProcessOptions,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        var parttionsToLoad = GetActivePartitions(partitionConfig).ToList();
        
        partitionInfos.AddRange(parttionsToLoad.Select(p => p.Info));

        // Materialise staging partitions
        parttionsToLoad.ForEach(partition =>
        {
            MaterializePartition(
                ct => InnerMaterializePartitionPreservingTimestamps(
                    pipeline, materializationDefinition, partition.Definition, parameterResolver, partition.Info,
                    commandExecutor, modelProcessOptions, logger, ct),
                partition.Info, pipelineRetrySettings, logger, cancellationToken);
        });
    }

    /// <summary>
    /// Returns the row count produced by materialize, which Configure.Run may call more than once
    /// under the retry strategy. Start is called before the run, so one Start/Complete pair spans
    /// all attempts. The filter stores any failure except cancellation on the load info and
    /// rethrows it unchanged. Complete runs in every case.
    /// </summary>
    private long MaterializePartition(
        System.Func<CancellationToken, long> materialize,
        PartitionLoadInfo loadInfo,
        IPipelineRetrySettings pipelineRetrySettings,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        try
        {
            loadInfo.Start();
            return Configure.Run(dataSourceMaterializationRetry
                .GetMaterializationRetryStrategy(pipelineRetrySettings, logger)
                .CancelOn(cancellationToken), materialize);
        }
        catch (System.Exception e) when (e is not System.OperationCanceledException)
        {
            loadInfo.Error = e;
            throw;
        }
        finally
        {
            loadInfo.Complete();
        }
    }

    /// <summary>
    /// Runs one attempt: it takes the process timestamp, reads the partition's rows from the data
    /// source, and writes them to the staging table through a staging partition definition derived
    /// from both definitions. Because it runs inside the retry lambda, a retried attempt reads the
    /// source again.
    /// </summary>
    private long InnerMaterializePartition(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionDefinition partitionDefinition,
        IParameterResolver parameterResolver,
        PartitionLoadInfo loadInfo,
        IWarehouseCommandExecutor executor,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        var timestamp = hasProcessTimestamp.Get();

        var readData = dataProvider.ReadDataForPartition(pipeline, materializationDefinition, partitionDefinition, parameterResolver, timestamp, logger, cancellationToken);

        return partitionedFromDataSourceMaterializer.Materialize(loadInfo, executor,
            StagingPartitionDefinition.FromPartitionDefinition(partitionDefinition, materializationDefinition),
            materializationDefinition.StagingTableId, readData, logger, cancellationToken);
    }

    /// <summary>
    /// Works like InnerMaterializePartition, but on every attempt it also derives the unmapped
    /// columns and the staging schema. It passes these, with the materialization definition, to
    /// MaterializeWithPreservedTimestamps.
    /// </summary>
    private long InnerMaterializePartitionPreservingTimestamps(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionDefinition partitionDefinition,
        IParameterResolver parameterResolver,
        PartitionLoadInfo loadInfo,
        IWarehouseCommandExecutor executor,
        ModelProcessOptions modelProcessOptions,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        var timestamp = hasProcessTimestamp.Get();

        var readData =
            dataProvider.ReadDataForPartition(pipeline, materializationDefinition, partitionDefinition, parameterResolver, timestamp, logger, cancellationToken);

        var unmappedColumns = GetUnmappedColumnsOnFirstStep(pipeline);
        var stagingSchema = CreateStagingTableWarehouseSchema(materializationDefinition.Schemas, modelProcessOptions);

        return partitionedFromDataSourceMaterializer.MaterializeWithPreservedTimestamps(materializationDefinition, loadInfo, executor,
            StagingPartitionDefinition.FromPartitionDefinition(partitionDefinition, materializationDefinition),
            materializationDefinition.StagingTableId, readData, stagingSchema, unmappedColumns, logger, cancellationToken);
    }

    /// <summary>
    /// Pairs each partition that CalculatePartitions returns for the process timestamp (as UTC)
    /// with a new active load info for the configured period. The result is lazy, so callers
    /// enumerate it once to keep one info per partition.
    /// </summary>
    private IEnumerable<(PartitionDefinition Definition, PartitionLoadInfo Info)> GetActivePartitions(PartitionConfiguration partitionConfig)
    {
        return partitionDateProvider
            .CalculatePartitions(partitionConfig, hasProcessTimestamp.Get().ToDateTimeUtc())
            .Select(partition => (
                Definition: partition,
                Info: PartitionLoadInfo.ActiveInfo(partition, partitionConfig.PartitionPeriod)));
    }

    /// <summary>
    /// Only the first step's unmap settings count. A pipeline with no steps yields an empty set
    /// instead of failing, and ToHashSet drops duplicate column ids.
    /// </summary>
    private static HashSet<ColumnId> GetUnmappedColumnsOnFirstStep(IPipeline pipeline) =>
        pipeline.Steps
            .FirstOrNone()
            .Select(s => s.UnmapTransformSettings.UnmappedColumnIds.ToHashSet())
            .Or(new HashSet<ColumnId>());

    private WarehouseTableSchema CreateStagingTableWarehouseSchema(
        ISourceTableMaterializationSchemas schemas,
        ModelProcessOptions modelProcessOptions)
    {
        return warehouseSchemaBuilder.BuildForStaging(schemas.StagingSchema.Columns, schemas.StagingKeys, modelProcessOptions);
    }

    private readonly IPartitionedFromDataSourceMaterializer partitionedFromDataSourceMaterializer;
    private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
    private readonly IFromDataSourceDataProvider dataProvider;
    private readonly IHasProcessTimestamp hasProcessTimestamp;
    private readonly IPartitionDateProvider partitionDateProvider;
    private readonly IDataSourceMaterializationRetry dataSourceMaterializationRetry;
}
