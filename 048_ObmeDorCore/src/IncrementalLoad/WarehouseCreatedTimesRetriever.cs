/*
 * Collects, per pipeline, the timestamps an incremental load decides from: the earliest and latest
 * created times from the extremes provider, the most recent full-load time, and, in two cases, the
 * latest revision start already written to a history table. RetrieveCreatedTimes loops over the
 * pipelines and keeps only those for which RetrieveCreatedTimestamps produced a value. That method
 * returns nothing when no extremes exist. Otherwise it tries, in order, the compensating-history
 * branch behind a feature switch, then the change-tracking branch, then a plain result with no
 * revision start. Each of the first two branches runs a MAX query through the shared warehouse
 * command executor.
 */
using Serilog;
using System;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using System.Linq;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad;

public class WarehouseCreatedTimesRetriever : IWarehouseCreatedTimesRetriever
{
    private WarehouseFullLoadTimesProvider _warehouseFullLoadTimesProvider;
    private MostExtremeCreatedTimesProvider _mostExtremeCreatedTimesProvider;
    private IWarehouseOperationContext _warehouseOperationContext;
    private IHistoryStepProvider _historyStepProvider;
    private IHistoryTableSchemaGenerator _historyTableSchemaGenerator;
    private IProcessTableIdGenerator _tableIdGenerator;
    private IWarehouseTableMigrationHistoryRepository _warehouseTableMigrationHistoryRepository;

    public WarehouseCreatedTimesRetriever(WarehouseFullLoadTimesProvider warehouseFullLoadTimesProvider, MostExtremeCreatedTimesProvider mostExtremeCreatedTimesProvider, IWarehouseOperationContext warehouseOperationContext, IHistoryStepProvider historyStepProvider, IHistoryTableSchemaGenerator historyTableSchemaGenerator, IProcessTableIdGenerator tableIdGenerator, IWarehouseTableMigrationHistoryRepository warehouseTableMigrationHistoryRepository)
    {
        _warehouseFullLoadTimesProvider = warehouseFullLoadTimesProvider;
        _mostExtremeCreatedTimesProvider = mostExtremeCreatedTimesProvider;
        _warehouseOperationContext = warehouseOperationContext;
        _historyStepProvider = historyStepProvider;
        _historyTableSchemaGenerator = historyTableSchemaGenerator;
        _tableIdGenerator = tableIdGenerator;
        _warehouseTableMigrationHistoryRepository = warehouseTableMigrationHistoryRepository;
    }

    /// <summary>
    /// Pipelines with no created-time extremes are left out of the returned dictionary, so callers
    /// must treat a missing key as no data; a pipeline listed twice just overwrites its own entry.
    /// Each pipeline gets a child logger tagged with its display name.
    /// </summary>
    public IReadOnlyDictionary<IPipeline, WarehouseCreatedTimestamps> RetrieveCreatedTimes(IReadOnlyList<IPipeline> pipelines, ILogger logger, CancellationToken cancellationToken)
    {
        var timestamps = new Dictionary<IPipeline, WarehouseCreatedTimestamps>();
        foreach (var pipeline in pipelines)
        {
            RetrieveCreatedTimestamps(pipeline, logger.ForContext("PipelineName", pipeline.Name.Display), cancellationToken)
                .Do(ts => timestamps[pipeline]=ts);
        }
        return timestamps;
    }

    private Maybe<WarehouseCreatedTimestamps> RetrieveCreatedTimestamps(IPipeline pipeline, ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Retrieving timestamp values for {Pipeline}", pipeline.Name.Display);
        // Materialized once with ToArray so the Any check and the two Select passes don't each
        // re-run the provider; each entry is a minimum/maximum pair.
        var extremes = _mostExtremeCreatedTimesProvider.GetMostExtremeTimestamps(pipeline, cancellationToken).ToArray();
        if(extremes.Any())
        {
            // Earliest times are kept per entry, while the latest times are reduced to one maximum
            // below; e.g. pairs (1 Jan, 5 Jan) and (3 Jan, 9 Jan) give earliest [1 Jan, 3 Jan] and
            // latest 9 Jan.
            var earliestCreatedTimes = extremes.Select(t => t.minimum.ToDateTimeUtc()).ToArray();
            var latestCreatedTimes = extremes.Select(t => t.maximum.ToDateTimeUtc()).ToArray();
            var fullLoadTimestamps = _warehouseFullLoadTimesProvider.GetLastFullLoadTimes(pipeline, cancellationToken).Select(t => t.ToDateTimeUtc()).ToArray();

            // Null when no full load was returned, so callers can tell a pipeline that was never
            // fully loaded apart from one with a real date.
            var mostRecentFullLoadTimestamp = fullLoadTimestamps.Any() ? (DateTime?)fullLoadTimestamps.Max() : null;

            if(ModellerCoreSwitch.ChrisMagicArchive.Enabled)
            {
                var historyStep = _historyStepProvider.GetHistoryStep(pipeline);
                if(historyStep != null)
                {
                    // Only compensating history settings select the branch below; SCD and
                    // snapshotting settings fall through to the change-tracking check.
                    var reportingSettingsMatches = historyStep.ReportingSettings.Match(
                        (HistoryScdSettings _) => false,
                        (HistoryCompensatingSettings _) => true,
                        (HistorySnapshottingSettings _) => false);

                    //just scd2, and snapshotting just uses table dates or process time
                    if(reportingSettingsMatches)
                    {
                        // The generated schema supplies the actual revision-start column name for
                        // this history table.
                        var schema = _historyTableSchemaGenerator.GenerateSchema(pipeline, historyStep);

                        //check for MAX RevisionStart in the history table. If there's no value, we just do a normal load, if there is a value, that is the created time
                        var query = new QSelect(historyStep.HistoryTableId);
                        query.AddColumn(new QExpressionColumn(new QAggregateExpression(new QColumn(schema.RevisionStart.Name), AggregationFunction.Max), "Foo"));
                        // The scalar is converted only when it comes back as a DateTime; any other
                        // result, such as a NULL MAX over an empty table, leaves the revision
                        // start null.
                        var result = _warehouseOperationContext.CommandExecutor.ExecuteScalar(query, logger, cancellationToken);
                        var mostRecentRevisionStartDateTime = result is DateTime derp ? (DateTime?)WarehouseTimeStamp.FromDbDateTime(derp).ToDateTimeUtc() : null;

                        // Returning here skips the change-tracking branch, even if the pipeline
                        // also tracks changes.
                        return new WarehouseCreatedTimestamps(
                            EarliestCreatedTimes: earliestCreatedTimes,
                            LatestCreatedTime: latestCreatedTimes.Max(),
                            MostRecentFullLoad: mostRecentFullLoadTimestamp,
                            MostRecentRevisionStart: mostRecentRevisionStartDateTime
                        ); //whether these are null or not, we'll do full load stuff if it is
                    }
                }
            }

            if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges)
            {
                // Unlike the branch above, the table id comes from the id generator, and the
                // column name is fixed rather than read from a generated schema.
                var historyTableId = _tableIdGenerator.CreateChangeTrackingTableId(pipeline);

                var query = new QSelect(historyTableId);
                query.AddColumn(new QExpressionColumn(new QAggregateExpression(new QColumn("Pelvazo_RevisionStart"), AggregationFunction.Max), "Foo"));
                var result = _warehouseOperationContext.CommandExecutor.ExecuteScalar(query, logger, cancellationToken);
                var mostRecentRevisionStartDateTime = result is DateTime derp ? (DateTime?)WarehouseTimeStamp.FromDbDateTime(derp).ToDateTimeUtc() : null;

                // The migration history may hold its own last full-load process time for this
                // table; it is merged with the provider's value so that the later of the two wins.
                var mostRecentProcessTimestamp = _warehouseTableMigrationHistoryRepository.RetrieveLastFullLoadProcessTime(historyTableId, cancellationToken);
                var combinedFullLoadTimes = new List<DateTime?>
                {
                    mostRecentFullLoadTimestamp
                };
                foreach(var timestamp in mostRecentProcessTimestamp.Select(t => t.ToDateTimeUtc()))
                {
                    combinedFullLoadTimes.Add(timestamp);
                }

                // Max over nullable DateTime ignores nulls and returns null only when every entry
                // is null; e.g. a provider value of null and a migration time of 2 Mar give 2 Mar.
                mostRecentFullLoadTimestamp = combinedFullLoadTimes.Max();

                return new WarehouseCreatedTimestamps(
                    EarliestCreatedTimes: earliestCreatedTimes,
                    LatestCreatedTime: latestCreatedTimes.Max(),
                    MostRecentFullLoad: mostRecentFullLoadTimestamp,
                    MostRecentRevisionStart: mostRecentRevisionStartDateTime
                );
            }

            // Pipelines that are neither compensating-history nor change-tracking never query a
            // history table, so revision start is always null here.
            return new WarehouseCreatedTimestamps(
                EarliestCreatedTimes: earliestCreatedTimes,
                LatestCreatedTime: latestCreatedTimes.Max(),
                MostRecentFullLoad: mostRecentFullLoadTimestamp,
                MostRecentRevisionStart: null
            );
        }
        else
        {
            return Maybe.None<WarehouseCreatedTimestamps>();
        }
    }

}
