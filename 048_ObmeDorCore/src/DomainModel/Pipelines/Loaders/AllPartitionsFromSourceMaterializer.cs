/*
 * Rebuilds a source table's whole staging table partition by partition. It truncates the staging
 * table, then walks backwards through historic partitions one period at a time until enough
 * consecutive ones come back empty. Everything older is loaded as one partition with no start, and
 * the active partitions are loaded last. Every partition gets a load-info record appended to the
 * caller's list before it is loaded. Each load runs under the retry strategy with start, error and
 * completion bookkeeping. The process timestamp read at the start places both the historic and the
 * active partitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class AllPartitionsFromSourceMaterializer : IAllPartitionsFromSourceMaterializer
{
    public AllPartitionsFromSourceMaterializer(
        IPartitionedFromDataSourceMaterializer partitionedFromDataSourceMaterializer,
        IFromDataSourceDataProvider dataProvider,
        IPartitionDateProvider partitionDateProvider,
        IHasProcessTimestamp hasProcessTimestamp,
        IDataSourceMaterializationRetry dataSourceMaterializationRetry)
    {
        this.partitionedFromDataSourceMaterializer = partitionedFromDataSourceMaterializer;
        this.dataProvider = dataProvider;
        this.partitionDateProvider = partitionDateProvider;
        this.hasProcessTimestamp = hasProcessTimestamp;
        this.dataSourceMaterializationRetry = dataSourceMaterializationRetry;
    }

    public void MaterializeWithPartitions(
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
        // The timestamp is read once, so the historic and active partition calculations use the
        // same point in time.
        var timestamp = hasProcessTimestamp.Get();

        // The staging table is emptied before anything is loaded because both the historic and the
        // active loads write into it. This truncate runs outside the retry strategy.
        commandExecutor.ExecuteNonQuery(new QTruncate(materializationDefinition.StagingTableId), cancellationToken);

        // Load Historical partitions
        LoadHistoricPartitions(pipeline, materializationDefinition, partitionConfig, timestamp, partitionInfos, parameterResolver,
            commandExecutor, pipelineRetrySettings, logger, cancellationToken);

        // Active partitions load only after every historic partition, including the bulk one, has
        // loaded.
        FullLoadActivePartitions(pipeline, materializationDefinition, partitionConfig, timestamp, partitionInfos, parameterResolver,
            commandExecutor, pipelineRetrySettings, logger, cancellationToken);
    }

    private void FullLoadActivePartitions(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        ProcessTimeStamp timestamp,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        // ToList keeps one set of load-info objects, so the infos in partitionInfos are the ones
        // started and completed below.
        var parttionsToLoad = partitionDateProvider.CalculatePartitions(partitionConfig, timestamp.ToDateTimeUtc())
            .Select(partition => (
                Definition: partition,
                Info: PartitionLoadInfo.ActiveInfo(partition, partitionConfig.PartitionPeriod)))
            .ToList();

        partitionInfos.AddRange(parttionsToLoad.Select(p => p.Info));

        // Materialise into staging table by partition date
        parttionsToLoad.ForEach(partition =>
        {
            MaterializePartition(pipeline, materializationDefinition, partition.Definition, parameterResolver, partition.Info,
                commandExecutor, pipelineRetrySettings, logger, cancellationToken);
        });
    }

    private void LoadHistoricPartitions(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionConfiguration partitionConfig,
        ProcessTimeStamp timestamp,
        List<PartitionLoadInfo> partitionInfos,
        IParameterResolver parameterResolver,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        // When the switch is on, the threshold comes from the partition configuration; otherwise
        // it is the per-period default.
        var bulkPartitionThreshold = ModellerCoreSwitch.ConfigurableBulkPartitionThreshold.Enabled
            ? partitionConfig.BulkLoadEmptyPartitionThreshold
            : GetDefaultBulkLoadThreshold(partitionConfig.PartitionPeriod);

        // Counts consecutive empty partitions, and any partition with rows resets it to zero. For
        // example, with Month and a threshold of 4, row counts 10, 0, 0, 5, 0, 0, 0, 0 stop the
        // loop after eight partitions.
        var numberOfEmptyPartitions = 0;
        PartitionDefinition lastPartition = null;

        // Load historic partitions on a per period basis
        while (numberOfEmptyPartitions < bulkPartitionThreshold)
        {
            // lastPartition starts null. When Safe yields null, the ?? takes
            // CalculateFirstHistoricPartition. On later passes the partition preceding the
            // previous one is taken, so the walk moves back one period per pass.
            lastPartition = lastPartition.Safe(partition => partitionDateProvider.CalculatePrecedingPartition(partitionConfig, partition))
                            ?? partitionDateProvider.CalculateFirstHistoricPartition(partitionConfig, timestamp.ToDateTimeUtc());

            var historicPartition = PartitionLoadInfo.HistoricInfo(lastPartition, partitionConfig.PartitionPeriod);
            // The info is added before the load, so a partition that fails is still reported with
            // its error.
            partitionInfos.Add(historicPartition);

            var materializedRows = MaterializePartition(pipeline, materializationDefinition, lastPartition, parameterResolver, historicPartition, commandExecutor, pipelineRetrySettings, logger, cancellationToken);

            numberOfEmptyPartitions = materializedRows == 0 ? numberOfEmptyPartitions + 1 : 0;
        }

        // Load historic partitions prior to those loaded on a per period basis
        var precedingPartition = CalculateBulkPreceding(lastPartition);
        // The bulk partition is recorded as historic with the configured period, although it spans
        // all earlier time.
        var bulkMaterializeInfo = PartitionLoadInfo.HistoricInfo(precedingPartition, partitionConfig.PartitionPeriod);
        partitionInfos.Add(bulkMaterializeInfo);

        // Its row count is not checked; this is the last historic load.
        MaterializePartition(pipeline, materializationDefinition, precedingPartition, parameterResolver, bulkMaterializeInfo,
            commandExecutor, pipelineRetrySettings, logger, cancellationToken);
    }

    /// <summary>
    /// Start comes before the retry run, so one Start/Complete pair covers every attempt. Any
    /// failure except cancellation is stored on the load info and rethrown, and Complete always
    /// runs. The returned row count drives the empty-partition counter.
    /// </summary>
    private long MaterializePartition(
        IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition,
        PartitionDefinition partition,
        IParameterResolver parameterResolver,
        PartitionLoadInfo loadInfo,
        IWarehouseCommandExecutor commandExecutor,
        IPipelineRetrySettings pipelineRetrySettings,
        Serilog.ILogger logger,
        CancellationToken cancellationToken)
    {
        try
        {
            loadInfo.Start();

            return Configure.Run(
                dataSourceMaterializationRetry.GetMaterializationRetryStrategy(pipelineRetrySettings, logger)
                    .CancelOn(cancellationToken),
                ct => InnerMaterializePartition(pipeline, materializationDefinition, partition, parameterResolver, loadInfo, commandExecutor,
                    logger, ct));
        }
        catch (Exception e) when (e is not OperationCanceledException)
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
    /// Runs one attempt: it reads the partition from the data source with the current process
    /// timestamp and writes it to the staging table. A retried attempt repeats the read.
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
    /// Sets the default number of consecutive empty partitions that ends the per-period walk: 30
    /// for Day, 4 for Month and 1 for Year. Any other period throws.
    /// </summary>
    private static int GetDefaultBulkLoadThreshold(PartitionPeriod period) =>
        period switch
        {
            PartitionPeriod.Day => 30,
            PartitionPeriod.Month => 4,
            PartitionPeriod.Year => 1,
            _ => throw new ArgumentOutOfRangeException(nameof(period)),
        };

    /// <summary>
    /// Builds a partition with no Start that ends where the given partition starts, covering all
    /// time before it. For example, a partition starting at S gives one with no start that ends at
    /// S. A partition with no Start cannot be preceded and throws.
    /// </summary>
    private static PartitionDefinition CalculateBulkPreceding(PartitionDefinition definition)
    {
        var preceding = definition with { Start = null };
        var original = definition.Start;
        if (!original.HasValue) throw new ArgumentException("Cannot precede partition with no start");
        preceding = preceding with { End = original.GetValueOrDefault() };
        return preceding;
    }

    private readonly IPartitionedFromDataSourceMaterializer partitionedFromDataSourceMaterializer;
    private readonly IFromDataSourceDataProvider dataProvider;
    private readonly IPartitionDateProvider partitionDateProvider;
    private readonly IHasProcessTimestamp hasProcessTimestamp;
    private readonly IDataSourceMaterializationRetry dataSourceMaterializationRetry;
}
