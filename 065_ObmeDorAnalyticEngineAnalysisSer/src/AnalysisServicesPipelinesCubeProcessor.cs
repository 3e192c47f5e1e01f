/*
 * Builds the XMLA commands that process an Analysis Services cube's dimensions and measure groups
 * from warehouse pipelines. Each public entry point first reads the last-processed times stored
 * with the cube and the created times in the warehouse. For a full run it takes every
 * analytics-enabled pipeline; the impacted variants compare new and existing XMLA, process the
 * changed objects fully, and send the other enabled objects through an incremental process-type
 * judgement. The online path returns one batch: a parallel process command, an optional data
 * source view merge, then a timestamp update. The offline path returns one batch per object, each
 * ending with a timestamp update that covers every object handled so far.
 */
using Microsoft.AnalysisServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.SqlGraph;
using ObmeDor.Ssas.Common;
using Pelvazo.Primitives;
using Pelvazo.Text;
using DataSourceView = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv.DataSourceView;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

/// <summary>
/// All fields are readonly collaborators, so calls share no mutable state; every accumulator lives
/// inside a single call to one of the private builders.
/// </summary>
class AnalysisServicesPipelinesCubeProcessor : IAnalysisServicesCubeProcessor
{
    readonly IReadOnlyModel _model;
    readonly IPublishedModelVersionProvider _modelVersionProvider;
    readonly ModelSecurity _security;
    /// <summary>
    /// Pipelines whose dimensions and measure groups are listed for processing. The non-impacted
    /// entry points also fetch warehouse times for only these, while the impacted entry points
    /// fetch them for every pipeline in the model.
    /// </summary>
    readonly IReadOnlyList<IPipeline> _pipelines;
    readonly IAnalysisServicesProcessXmlaProvider _processXmlaProvider;
    readonly AnalysisServicesDataSourceUpdateXmlaProvider _dataSourceUpdateXmlaProvider;
    readonly IDataSourceViewXmlaProvider _dsvXmlaProvider;
    readonly IDataSourceViewXsTableElementGenerator _xsTableElementGenerator;
    readonly IDataSourceViewGenerator _dsvGenerator;
    readonly IWarehouseCreatedTimesRetriever _warehouseCreatedTimesRetriever;
    readonly IAnalysisServicesCubeIdentifiersGenerator _cubeIdentifiersGenerator;
    readonly ICubeObjectProcessTypeJudge _cubeObjectProcessTypeJudge;
    readonly ICubeLastProcessedTimestampRetriever _cubeLastProcessedTimestampRetriever;
    readonly IFinalSchemaProvider _finalSchemaProvider;
    readonly AnalysisServicesCubeImpactHelper _cubeImpactHelper;
    /// <summary>
    /// Limit on parallel process commands: zero or a negative value means no limit, and a positive
    /// value caps how many run at once.
    /// </summary>
    readonly int _maxParallel;
    readonly DsvCalculationsProvider _dsvCalculationsProvider;
    readonly IHistoryStepProvider _historyStepProvider;
    readonly IProcessTableIdGenerator _tableIdGenerator;
    readonly ChangeTrackingCompensatingView _changeTrackingCompensatingView;
    readonly IWarehouseConnectionInfo _warehouseConnectionInfo;

    /// <summary>
    /// Only stores its arguments; no query or validation runs until one of the public methods is
    /// called.
    /// </summary>
    public AnalysisServicesPipelinesCubeProcessor(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security, IReadOnlyList<IPipeline> pipelines, IAnalysisServicesProcessXmlaProvider processXmlaProvider, AnalysisServicesDataSourceUpdateXmlaProvider dataSourceUpdateXmlaProvider, IDataSourceViewXmlaProvider dsvXmlaProvider, IDataSourceViewXsTableElementGenerator xsTableElementGenerator, IDataSourceViewGenerator dsvGenerator, IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever, IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator, ICubeObjectProcessTypeJudge cubeObjectProcessTypeJudge, ICubeLastProcessedTimestampRetriever cubeLastProcessedTimestampRetriever, IFinalSchemaProvider finalSchemaProvider, AnalysisServicesCubeImpactHelper cubeImpactHelper, int maxParallel, DsvCalculationsProvider dsvCalculationsProvider, IHistoryStepProvider historyStepProvider, IProcessTableIdGenerator tableIdGenerator, ChangeTrackingCompensatingView changeTrackingCompensatingView, IWarehouseConnectionInfo warehouseConnectionInfo)
    {
        _model = model;
        _modelVersionProvider = modelVersionProvider;
        _security = security;
        _pipelines = pipelines;
        _processXmlaProvider = processXmlaProvider;
        _dataSourceUpdateXmlaProvider = dataSourceUpdateXmlaProvider;
        _dsvXmlaProvider = dsvXmlaProvider;
        _xsTableElementGenerator = xsTableElementGenerator;
        _dsvGenerator = dsvGenerator;
        _warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        _cubeObjectProcessTypeJudge = cubeObjectProcessTypeJudge;
        _cubeLastProcessedTimestampRetriever = cubeLastProcessedTimestampRetriever;
        _finalSchemaProvider = finalSchemaProvider;
        _cubeImpactHelper = cubeImpactHelper;
        _maxParallel = maxParallel;
        _dsvCalculationsProvider = dsvCalculationsProvider;
        _historyStepProvider = historyStepProvider;
        _tableIdGenerator = tableIdGenerator;
        _changeTrackingCompensatingView = changeTrackingCompensatingView;
        _warehouseConnectionInfo = warehouseConnectionInfo;
    }

    /// <summary>
    /// With no impacted objects and no cube reprocess, every enabled dimension and measure group
    /// goes through the incremental judgement, and partitions and measure groups are read from the
    /// deployed cube.
    /// </summary>
    public XmlaCommandBatch ProcessOnlineXmla(Database database, ProcessDataLoadType processDataLoadType, Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        var cubeLastProcessedTimestamps = RetrieveLastProcessedCreatedTimesFromCube(database, logger);
        var warehouseCreatedTimesLookup = RetrieveCreatedTimesFromWarehouse(_pipelines, logger, cancellationToken);
        // Only the first cube of the database is considered, so the database must hold at least
        // one cube.
        var cube = database.Cubes[0];
        IAvailablePartitionsProvider partitions = new PartitionsFromCubeProvider(cube);
        IAvailableMeasureGroupsProvider measureGroups = new MeasureGroupsFromCubeProvider(cube);

        var dimensions = DimensionsToProcess();
        var extraMeasureGroups = MeasureGroupsToProcess();

        // The empty collection literals stand for the impacted dimensions and measure groups,
        // which a full run does not have.
        return ProcessOnlineXmla(database, [], dimensions, [], extraMeasureGroups, false, processDataLoadType, measureGroups, partitions, cubeLastProcessedTimestamps, warehouseCreatedTimesLookup);
    }

    /// <summary>
    /// Offline counterpart of the full online run; the private builder reads measure groups and
    /// partitions from the deployed cube itself.
    /// </summary>
    public IReadOnlyList<XmlaCommandBatch> ProcessOfflineXmla(Database database, ProcessDataLoadType processDataLoadType, Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        var cubeLastProcessedTimestamps = RetrieveLastProcessedCreatedTimesFromCube(database, logger);
        var warehouseCreatedTimesLookup = RetrieveCreatedTimesFromWarehouse(_pipelines, logger, cancellationToken);

        var dimensions = DimensionsToProcess();
        var extraMeasureGroups = MeasureGroupsToProcess();

        return ProcessOfflineXmla(database, [], dimensions, [], extraMeasureGroups, false, processDataLoadType, cubeLastProcessedTimestamps, warehouseCreatedTimesLookup);
    }

    /// <summary>
    /// Impacted online run: objects the impact helper finds changed between the two XMLA documents
    /// are processed fully, and the remaining enabled objects are judged incrementally.
    /// </summary>
    public XmlaCommandBatch ProcessImpactedOnlineXmla(Database database, string newXmla, string existingXmla, ProcessDataLoadType processDataLoadType, Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        var warehouseCreatedTimesLookup = RetrieveCreatedTimesFromWarehouse(_model.AllPipelines, logger, cancellationToken);
        var lastProcessedCreatedTimesFromCube = RetrieveLastProcessedCreatedTimesFromCube(database, logger);
        var impactedDimensions = ImpactedDimensions(newXmla, existingXmla);
        var impactedMeasureGroups = ImpactedMeasureGroups(newXmla, existingXmla);

        // Extras drop any dimension already impacted, so each dimension gets one command. For
        // example, with enabled pipelines A, B and C and only B impacted, impacted is [B] and
        // extras are [A, C].
        var extraDimensions = DimensionsToProcess()
            .Where(dim => impactedDimensions.None(d => d.DimensionSpecifier.Id == dim.dim.Id))
            .ToList();

        var extraMeasureGroups = MeasureGroupsToProcess()
            .Where(mg => impactedMeasureGroups.None(m => m.Id == mg.mg.Id))
            .ToList();

        // The cube needs reprocessing if any impacted dimension reports changed attribute
        // relationships; only when none does is the XMLA compared for changed cube dimensions,
        // because || short-circuits.
        bool cubeNeedsReprocess = AttributeRelationshipsChanged(impactedDimensions)
                                || CubeDimensionsChanged(newXmla, existingXmla);

        logger.Debug("Dimensions impacted: {ImpactedDimensions:l}", impactedDimensions.Select(d => d.DimensionSpecifier.Name));
        logger.Debug("Measure Groups impacted: {ImpactedMeasureGroups:l}", impactedMeasureGroups.Select(d => d.Name));

        if (cubeNeedsReprocess)
        {
            logger.Debug("Cube dimensions or attribute relationships changed");
        }

        // Measure groups and partitions for this path come from the cube in the new ALTER XMLA
        // rather than the deployed cube, so the lists follow the definition about to be used.
        var newCube = XDocument.Parse(newXmla, LoadOptions.PreserveWhitespace).GetDatabaseFromAlter().GetCube();
        IAvailableMeasureGroupsProvider measureGroupsFromBatch = new MeasureGroupsFromCubeElementProvider(newCube);
        IAvailablePartitionsProvider partitions = new PartitionsFromCubeElementProvider(newCube);

        return ProcessOnlineXmla(
            database,
            impactedDimensions,
            extraDimensions,
            impactedMeasureGroups,
            extraMeasureGroups,
            cubeNeedsReprocess,
            processDataLoadType,
            measureGroupsFromBatch,
            partitions,
            lastProcessedCreatedTimesFromCube,
            warehouseCreatedTimesLookup);
    }

    /// <summary>
    /// Same classification as the impacted online run, but the offline builder reads measure groups
    /// and partitions from the deployed database, so the new XMLA is used only to detect impact.
    /// </summary>
    public IReadOnlyList<XmlaCommandBatch> ProcessImpactedOfflineXmla(Database database, string newXmla, string existingXmla, ProcessDataLoadType processDataLoadType, Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        var warehouseCreatedTimesLookup = RetrieveCreatedTimesFromWarehouse(_model.AllPipelines, logger, cancellationToken);
        var lastProcessedCreatedTimesFromCube = RetrieveLastProcessedCreatedTimesFromCube(database, logger);
        var impactedDimensions = ImpactedDimensions(newXmla, existingXmla);
        var impactedMeasureGroups = ImpactedMeasureGroups(newXmla, existingXmla);

        var extraDimensions = DimensionsToProcess()
            .Where(dim => impactedDimensions.None(d => d.DimensionSpecifier.Id == dim.dim.Id))
            .ToList();

        var extraMeasureGroups = MeasureGroupsToProcess()
            .Where(mg => impactedMeasureGroups.None(m => m.Id == mg.mg.Id))
            .ToList();

        bool cubeNeedsReprocess = AttributeRelationshipsChanged(impactedDimensions)
                                  || CubeDimensionsChanged(newXmla, existingXmla);

        logger.Debug("Dimensions impacted: {ImpactedDimensions:l}", impactedDimensions.Select(d => d.DimensionSpecifier.Name));
        logger.Debug("Measure Groups impacted: {ImpactedMeasureGroups:l}", impactedMeasureGroups.Select(d => d.Name));

        if (cubeNeedsReprocess)
        {
            logger.Debug("Cube dimensions or attribute relationships changed");
        }

        return ProcessOfflineXmla(
            database,
            impactedDimensions,
            extraDimensions,
            impactedMeasureGroups,
            extraMeasureGroups,
            cubeNeedsReprocess,
            processDataLoadType,
            lastProcessedCreatedTimesFromCube,
            warehouseCreatedTimesLookup);
    }

    /// <summary>
    /// Collects one process command per object against empty AMO objects that carry only a name and
    /// ID, so the real database objects are not used to build the commands. Data source view table
    /// replacements are gathered along the way and emitted as one merge command after the combined
    /// process command, and the timestamp update always comes last.
    /// </summary>
    XmlaCommandBatch ProcessOnlineXmla(Database database, IReadOnlyList<ChangedDimension> impactedDimensions, IReadOnlyList<(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, DimensionSpecifier dim)> extraProcessDimensions, IReadOnlyList<MeasureGroupSpecifier> impactedMeasureGroups, IReadOnlyList<(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, MeasureGroupSpecifier mg)> extraProcessMeasureGroups, bool cubeNeedsReprocess, ProcessDataLoadType processDataLoadType, IAvailableMeasureGroupsProvider measureGroupsProvider, IAvailablePartitionsProvider partitionsProvider, CubeLastProcessedTimestamps lastProcessedCreatedTimesFromCube, WarehouseCreatedTimesLookup latestCreatedTimesFromWarehouse)
    {
        // Starts from the warehouse times; each Update call marks an object whose warehouse time
        // should be written into the timestamp update.
        var processTimes = new UpdatedTimesAccumulator(latestCreatedTimesFromWarehouse);
        var processXmlas = new List<XmlaCommandWithLogMessage>();
        var dsvTableAccumulator = new DsvTableAccumulator();
        var cube = database.Cubes[0];

        // The empty database exists only while commands are built; every command is already a
        // string when it is disposed.
        using (var dummyDatabase = new Database(database.Name, database.ID))
        {
            // The time is marked before the command is added, so every dimension with a command
            // also has its time recorded.
            void AddDimProcessXmla(DimensionSpecifier dim, ProcessTypeAndReason processTypeAndReason)
            {
                processTimes.UpdateDimensionTime(dim.Id);
                processXmlas.Add(new(GetDimensionProcessXmla(dummyDatabase, dim, processTypeAndReason.ProcessType), ProcessDimensionLogMessage(dim, processTypeAndReason)));
            }

            // Asks the judge for a process type using the cube's last time for this dimension.
            // With change tracking and the configured type, the type becomes ProcessAdd and the
            // table is filtered on the fixed revision-start column, newer than that last time; a
            // plain ProcessAdd filters on created time instead.
            void AddExtraDimProcessXmla(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, DimensionSpecifier dim)
            {
                var latestTimestamp = lastProcessedCreatedTimesFromCube.GetDimensionTime(dim.Id);
                var processTypeAndReason = _cubeObjectProcessTypeJudge.DimensionIncrementalProcessType(dim, pipeline, processDataLoadType, latestTimestamp, latestCreatedTimesFromWarehouse);

                if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges
                    && processTypeAndReason != null
                    && processTypeAndReason.Reason == "Using configured process type")
                {
                    processTypeAndReason = processTypeAndReason with { ProcessType = ProcessType.ProcessAdd };
                    var dsvTable = _xsTableElementGenerator.TableFilteredByRevisionStart(pipeline, pipelineTableInformation, latestTimestamp.Value, "Pelvazo_RevisionStart");
                    // The filtered table is held in the accumulator rather than applied here, so
                    // all filtered tables go out in the single merge command at the end.
                    dsvTableAccumulator.SetDsvTable(dsvTable);
                }
                else if (processTypeAndReason.ProcessType == ProcessType.ProcessAdd)
                {
                    var dsvTable = _xsTableElementGenerator.TableFilteredByCreatedTime(pipelineTableInformation, latestTimestamp.Value);
                    dsvTableAccumulator.SetDsvTable(dsvTable);
                }

                AddDimProcessXmla(dim, processTypeAndReason);
            }

            // The empty cube is the parent for every empty measure group and partition created by
            // the helpers below.
            using (var dummyCube = new Cube(cube.Name, cube.ID))
            {
                // A null table means the measure group is processed from its unfiltered table, so
                // any replacement already pending under its table name is removed and kept out of
                // the final merge. ProcessAdd targets a newly identified partition; any other type
                // processes the whole measure group.
                void AddMgProcessXmlaWithAddOnlyOverride(MeasureGroupSpecifier mg, ProcessTypeAndReason processTypeAndReason, DataSourceViewXsTableElement addOnlyDsvTable)
                {
                    if (addOnlyDsvTable == null)
                    {
                        dsvTableAccumulator.RemoveDsvTable(mg.DsvTableName);
                    }
                    else
                    {
                        dsvTableAccumulator.SetDsvTable(addOnlyDsvTable);
                    }

                    processTimes.UpdateMeasureGroupTime(mg.Id);

                    var logMessage = ProcessMeasureGroupLogMessage(mg, processTypeAndReason);

                    if (processTypeAndReason.ProcessType == ProcessType.ProcessAdd)
                    {
                        processXmlas.Add(new(GetPartitionProcessXmla(dummyCube, mg, PelvazoPartitionSpecifier(), processTypeAndReason.ProcessType), logMessage));
                    }
                    else
                    {
                        processXmlas.Add(new(GetMeasureGroupProcessXmla(dummyCube, mg, processTypeAndReason.ProcessType), logMessage));
                    }
                }

                // Decides the process type for a measure group that was not impacted, taking the
                // partitions available to it and the cube's last time into account. When the
                // feature switch is on and the history step's reporting settings match the second
                // alternative, the transactional branch below decides the result and returns;
                // otherwise the change-tracking and created-time rules apply.
                void AddExtraMgProcessXmla(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, MeasureGroupSpecifier mg)
                {
                    var availablePartitions = partitionsProvider.GetAvailablePartitions(mg);
                    var latestTimestamp = lastProcessedCreatedTimesFromCube.GetMeasureGroupTime(mg.Id);
                    var processTypeAndReason = _cubeObjectProcessTypeJudge.MeasureGroupIncrementalProcessType(mg, pipeline, availablePartitions, processDataLoadType, latestTimestamp, latestCreatedTimesFromWarehouse);

                    if (ModellerCoreSwitch.ChrisMagicArchive.Enabled)
                    {
                        var historyStep = _historyStepProvider.GetHistoryStep(pipeline);

                        // Match takes one handler per alternative of the reporting settings; only
                        // the second returns true, so only that alternative enters this branch.
                        if (historyStep != null
                            && historyStep.ReportingSettings.Match(
                                _ => false,
                                _ => true,
                                _ => false))
                        {
                            // This path requires that the pipeline does not also produce a
                            // dimension and that the judge kept the configured type; any other
                            // case falls through to the forced full process.
                            if (pipeline.Analytics.DimensionEnabled == false
                                && processTypeAndReason != null
                                && processTypeAndReason.Reason == "Using configured process type")
                            {
                                // The revision-start column is looked up in the semifinal schema
                                // by the history step's output column ID; ?. on the next line
                                // turns a missing column into the full-process fallback.
                                var revStartColumn = pipelineTableInformation.SemifinalSchema[historyStep.HistorySettings.RevisionStartColumnSettings.OutputColumnId];

                                if (revStartColumn?.DataType is DateTimeDataType _)
                                {
                                    // The filter uses the column's database name, not the fixed
                                    // column name used for change-tracking pipelines.
                                    var dsvTable = _xsTableElementGenerator.TableFilteredByRevisionStart(pipeline, pipelineTableInformation, latestTimestamp.Value, (string)revStartColumn.Name.Database);
                                    AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason with { ProcessType = ProcessType.ProcessAdd }, dsvTable);
                                    return;
                                }
                            }

                            // Any type other than ProcessFull is replaced. For example, if the
                            // judge returns ProcessAdd but the revision-start column is not a
                            // date-time, the measure group is fully processed with the
                            // invalid-configuration reason.
                            if (processTypeAndReason.ProcessType != ProcessType.ProcessFull)
                            {
                                processTypeAndReason = new ProcessTypeAndReason(ProcessType.ProcessFull, "Configuration is invalid for transactionalized measure group processing");
                            }

                            AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason, null);
                            return;
                        }
                    }

                    // As we've no way to know if the new TT is set from a conversion or not, so we
                    // need to override the TT whatever the configured value is in some specific
                    // situations
                    if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges
                        && processTypeAndReason != null
                        && processTypeAndReason.Reason == "Using configured process type")
                    {
                        var dsvTable = _xsTableElementGenerator.TableFilteredByRevisionStart(pipeline, pipelineTableInformation, latestTimestamp.Value, "Pelvazo_RevisionStart");
                        AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason with { ProcessType = ProcessType.ProcessAdd }, dsvTable);
                        return;
                    }

                    // Outside change tracking, an add-only process reads only rows whose created
                    // time is later than the cube's last recorded time for this measure group.
                    if (processTypeAndReason.ProcessType == ProcessType.ProcessAdd)
                    {
                        var dsvTable = _xsTableElementGenerator.TableFilteredByCreatedTime(pipelineTableInformation, latestTimestamp.Value);
                        AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason, dsvTable);
                    }
                    else
                    {
                        AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason, null);
                    }
                }

                // The empty cube joins the empty database so objects created under it have the
                // database as an ancestor when their process commands are generated.
                dummyDatabase.Cubes.Add(dummyCube);

                // When the cube must be reprocessed, measure groups get no commands of their own:
                // the cube-level ProcessFull covers them, so every available measure group only
                // has its time marked.
                if (cubeNeedsReprocess)
                {
                    impactedDimensions.ForEach(d => AddDimProcessXmla(d.DimensionSpecifier, new ProcessTypeAndReason(ProcessType.ProcessFull, "Cube dimensions or attribute relationships have changed")));

                    // The switch decides whether extra dimensions are rebuilt with ProcessFull or
                    // refreshed with ProcessUpdate; impacted dimensions always get ProcessFull.
                    if (ModellerCoreSwitch.FullProcessDimensionsOnAttributeRelationshipsChanged.Enabled)
                    {
                        extraProcessDimensions.ForEach(x => AddDimProcessXmla(x.dim, new ProcessTypeAndReason(ProcessType.ProcessFull, "Cube dimensions or attribute relationships have changed")));
                    }
                    else
                    {
                        extraProcessDimensions.ForEach(x => AddDimProcessXmla(x.dim, new ProcessTypeAndReason(ProcessType.ProcessUpdate, "Cube dimensions or attribute relationships have changed")));
                    }

                    processXmlas.Add(new(GetProcessXmla(dummyCube, ProcessType.ProcessFull), new XmlaCommandLogMessage("Processing cube due to cube dimensions or attribute relationships changing")));
                    measureGroupsProvider.GetAvailableMeasureGroups().ForEach(mg => processTimes.UpdateMeasureGroupTime(mg.Id));
                }
                else
                {
                    // All dimension commands are added before any measure group command, so the
                    // list holds dimensions first, then impacted measure groups, then extra ones.
                    impactedDimensions.ForEach(d => AddDimProcessXmla(d.DimensionSpecifier, new ProcessTypeAndReason(ProcessType.ProcessFull, "Dimension has changed")));
                    extraProcessDimensions.ForEach(x => AddExtraDimProcessXmla(x.pipeline, x.pipelineTableInformation, x.dim));
                    impactedMeasureGroups.ForEach(mg => AddMgProcessXmlaWithAddOnlyOverride(mg, new ProcessTypeAndReason(ProcessType.ProcessFull, "Measure Group or referenced dimension changed"), null));
                    extraProcessMeasureGroups.ForEach(x => AddExtraMgProcessXmla(x.pipeline, x.pipelineTableInformation, x.mg));
                }
            }
        }

        // Empty command strings are dropped before the rest are wrapped in one parallel command,
        // which then becomes the first entry of the list.
        var cubeProcessXmlas = GetParallelXmla(processXmlas.Select(x => x.XmlaCommand).Where(x => x.IsNotEmpty()).ToList())
            .ToEnumerable()
            .ToList();

        // The data source view is generated only when at least one filtered table is pending.
        if (dsvTableAccumulator.DsvTableReplacements.Any())
        {
            var dsv = GetDataSourceView();
            var mergeXmla = _dsvXmlaProvider.GetDsvXmlaMergeTables(dsv, _model, dsvTableAccumulator.DsvTableReplacements.ToList());
            cubeProcessXmlas.Add(mergeXmla);
        }

        // The timestamp update gets both the times previously read from the cube and the
        // accumulated ones, so objects not processed in this run still have a time available.
        cubeProcessXmlas.Add(GetTimestampUpdateXmla(database.ID, lastProcessedCreatedTimesFromCube, processTimes.UpdatedTimestamps));

        // Log messages come from every collected entry, including any whose command was empty and
        // dropped above, in the order the commands were added.
        return new XmlaCommandBatch(cubeProcessXmlas, processXmlas.Select(x => x.LogMessage).ToArray());
    }

    /// <summary>
    /// Each call asks the generator for a partition ID and name, giving the target of an add-only
    /// measure group process.
    /// </summary>
    PartitionSpecifier PelvazoPartitionSpecifier()
    {
        return new PartitionSpecifier(_cubeIdentifiersGenerator.GeneratePartitionId(), _cubeIdentifiersGenerator.GeneratePartitionName());
    }

    /// <summary>
    /// Builds one batch per object from the real objects in the deployed database. Each batch ends
    /// with a timestamp update built from the times accumulated up to that point: if dimension A is
    /// handled before measure group X, A's batch marks only A, and X's batch marks A and X.
    /// </summary>
    IReadOnlyList<XmlaCommandBatch> ProcessOfflineXmla(Database database, IReadOnlyList<ChangedDimension> impactedDimensions, IReadOnlyList<(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, DimensionSpecifier dim)> extraProcessDimensions, IReadOnlyList<MeasureGroupSpecifier> impactedMeasureGroups, IReadOnlyList<(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, MeasureGroupSpecifier mg)> extraProcessMeasureGroups, bool cubeNeedsReprocess, ProcessDataLoadType processDataLoadType, CubeLastProcessedTimestamps lastProcessedCreatedTimesFromCube, WarehouseCreatedTimesLookup latestCreatedTimesFromWarehouse)
    {
        var processTimes = new UpdatedTimesAccumulator(latestCreatedTimesFromWarehouse);
        var batches = new List<XmlaCommandBatch>();

        var cube = database.Cubes[0];
        IAvailablePartitionsProvider partitions = new PartitionsFromCubeProvider(cube);
        IAvailableMeasureGroupsProvider measureGroups = new MeasureGroupsFromCubeProvider(cube);

        // Finds the deployed dimension by ID and pairs its process command with a timestamp update
        // that already includes this dimension.
        void AddDimProcessXmla(DimensionSpecifier dim, ProcessTypeAndReason processTypeAndReason)
        {
            processTimes.UpdateDimensionTime(dim.Id);

            var dimension = FindDimension(database, dim);
            var dimProcessXmlas = ProcessDimensionOfflineXmla(dimension, processTypeAndReason.ProcessType);

            var timestampFileUpdateXmla = GetTimestampUpdateXmla(database.ID, lastProcessedCreatedTimesFromCube, processTimes.UpdatedTimestamps);
            var logMessage = ProcessDimensionLogMessage(dim, processTypeAndReason);
            batches.Add(new XmlaCommandBatch(dimProcessXmlas.Append(timestampFileUpdateXmla), logMessage));
        }

        // The table is passed as a factory, so the filtered table is generated only when this
        // batch is built, after the time is marked and the dimension is found.
        void AddDimAddOnlyProcessXmla(DimensionSpecifier dim, ProcessTypeAndReason processTypeAndReason, Func<DataSourceViewXsTableElement> addOnlyDsvTable)
        {
            processTimes.UpdateDimensionTime(dim.Id);

            var dimension = FindDimension(database, dim);
            var dimProcessXmlas = ProcessDimensionOfflineAddOnlyXmla(dimension, addOnlyDsvTable());

            var timestampFileUpdateXmla = GetTimestampUpdateXmla(database.ID, lastProcessedCreatedTimesFromCube, processTimes.UpdatedTimestamps);
            var logMessage = ProcessDimensionLogMessage(dim, processTypeAndReason);
            batches.Add(new XmlaCommandBatch(dimProcessXmlas.Append(timestampFileUpdateXmla), logMessage));
        }

        // Same decision as the online version, but each add-only dimension gets its own batch that
        // processes it and then replaces its table in the data source view.
        void AddExtraDimProcessXmla(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, DimensionSpecifier dim)
        {
            var latestTimestamp = lastProcessedCreatedTimesFromCube.GetDimensionTime(dim.Id);
            var processTypeAndReason = _cubeObjectProcessTypeJudge.DimensionIncrementalProcessType(dim, pipeline, processDataLoadType, latestTimestamp, latestCreatedTimesFromWarehouse);

            if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges
                && processTypeAndReason != null
                && processTypeAndReason.Reason == "Using configured process type")
            {
                processTypeAndReason = processTypeAndReason with { ProcessType = ProcessType.ProcessAdd };
                AddDimAddOnlyProcessXmla(dim, processTypeAndReason, () => _xsTableElementGenerator.TableFilteredByRevisionStart(pipeline, pipelineTableInformation, latestTimestamp.Value, "Pelvazo_RevisionStart"));
                return;
            }

            if (processTypeAndReason.ProcessType == ProcessType.ProcessAdd)
            {
                AddDimAddOnlyProcessXmla(dim, processTypeAndReason, () => _xsTableElementGenerator.TableFilteredByCreatedTime(pipelineTableInformation, latestTimestamp.Value));
                return;
            }

            AddDimProcessXmla(dim, processTypeAndReason);
        }

        // ProcessAdd processes the first partition of the deployed measure group and then replaces
        // its table with the filtered one; any other type processes the whole measure group. No
        // pending replacement is kept here, so a null table needs no removal.
        void AddMgProcessXmlaWithAddOnlyOverride(MeasureGroupSpecifier mg, ProcessTypeAndReason processTypeAndReason, DataSourceViewXsTableElement addOnlyDsvTable)
        {
            processTimes.UpdateMeasureGroupTime(mg.Id);

            var measureGroup = FindMeasureGroup(cube, mg);
            var timestampFileUpdateXmla = GetTimestampUpdateXmla(database.ID, lastProcessedCreatedTimesFromCube, processTimes.UpdatedTimestamps);
            var logMessage = ProcessMeasureGroupLogMessage(mg, processTypeAndReason);
            var mgProcessXmlas = processTypeAndReason.ProcessType == ProcessType.ProcessAdd
                ? ProcessPartitionOfflineAddOnlyXmla(measureGroup.Partitions[0], addOnlyDsvTable)
                : ProcessMeasureGroupOfflineXmla(measureGroup, processTypeAndReason.ProcessType);
            batches.Add(new XmlaCommandBatch(mgProcessXmlas.Append(timestampFileUpdateXmla), logMessage));
        }

        // Mirrors the online measure group decision, but the transactional branch here does not
        // check whether the pipeline also produces a dimension.
        void AddExtraMgProcessXmla(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, MeasureGroupSpecifier mg)
        {
            var availablePartitions = partitions.GetAvailablePartitions(mg);
            var latestTimestamp = lastProcessedCreatedTimesFromCube.GetMeasureGroupTime(mg.Id);
            var processTypeAndReason = _cubeObjectProcessTypeJudge.MeasureGroupIncrementalProcessType(mg, pipeline, availablePartitions, processDataLoadType, latestTimestamp, latestCreatedTimesFromWarehouse);

            if (ModellerCoreSwitch.ChrisMagicArchive.Enabled)
            {
                var historyStep = _historyStepProvider.GetHistoryStep(pipeline);

                if (historyStep != null
                    && historyStep.ReportingSettings.Match(
                        _ => false,
                        _ => true,
                        _ => false))
                {
                    if (processTypeAndReason != null
                        && processTypeAndReason.Reason == "Using configured process type")
                    {
                        var revStartColumn = pipelineTableInformation.SemifinalSchema[historyStep.HistorySettings.RevisionStartColumnSettings.OutputColumnId];

                        if (revStartColumn?.DataType is DateTimeDataType _)
                        {
                            var dsvTable = _xsTableElementGenerator.TableFilteredByRevisionStart(pipeline, pipelineTableInformation, latestTimestamp.Value, (string)revStartColumn.Name.Database);
                            AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason with { ProcessType = ProcessType.ProcessAdd }, dsvTable);
                            return;
                        }
                    }

                    if (processTypeAndReason.ProcessType != ProcessType.ProcessFull)
                    {
                        processTypeAndReason = new ProcessTypeAndReason(ProcessType.ProcessFull, "Configuration is invalid for transactionalized measure group processing");
                    }

                    AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason, null);
                    return;
                }
            }

            // As we've no way to know if the new TT is set from a conversion or not, so we
            // need to override the TT whatever the configured value is in some specific
            // situations
            if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges
                && processTypeAndReason != null
                && processTypeAndReason.Reason == "Using configured process type")
            {
                var dsvTable = _xsTableElementGenerator.TableFilteredByRevisionStart(pipeline, pipelineTableInformation, latestTimestamp.Value, "Pelvazo_RevisionStart");
                AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason with { ProcessType = ProcessType.ProcessAdd }, dsvTable);
            }
            else if (processTypeAndReason.ProcessType == ProcessType.ProcessAdd)
            {
                var dsvTable = _xsTableElementGenerator.TableFilteredByCreatedTime(pipelineTableInformation, latestTimestamp.Value);
                AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason, dsvTable);
            }
            else
            {
                AddMgProcessXmlaWithAddOnlyOverride(mg, processTypeAndReason, null);
            }
        }

        // With no cube-level command in the offline path, every measure group of the deployed cube
        // gets its own ProcessFull batch after the dimension batches.
        if (cubeNeedsReprocess)
        {
            impactedDimensions.ForEach(d => AddDimProcessXmla(d.DimensionSpecifier, new ProcessTypeAndReason(ProcessType.ProcessFull, "Cube dimensions or attribute relationships have changed")));

            if (ModellerCoreSwitch.FullProcessDimensionsOnAttributeRelationshipsChanged.Enabled)
            {
                extraProcessDimensions.ForEach(x => AddDimProcessXmla(x.dim, new ProcessTypeAndReason(ProcessType.ProcessFull, "Cube dimensions or attribute relationships have changed")));
            }
            else
            {
                extraProcessDimensions.ForEach(x => AddDimProcessXmla(x.dim, new ProcessTypeAndReason(ProcessType.ProcessUpdate, "Cube dimensions or attribute relationships have changed")));
            }

            measureGroups.GetAvailableMeasureGroups().ForEach(mg => AddMgProcessXmlaWithAddOnlyOverride(mg, new ProcessTypeAndReason(ProcessType.ProcessFull, "Cube dimensions or attribute relationships have changed"), null));
        }
        else
        {
            // Batches come in this order: impacted dimensions, extra dimensions, impacted measure
            // groups, then extra measure groups, and their timestamp updates accumulate in the
            // same order.
            impactedDimensions.ForEach(d => AddDimProcessXmla(d.DimensionSpecifier, new ProcessTypeAndReason(ProcessType.ProcessFull, "Dimension has changed")));
            extraProcessDimensions.ForEach(x => AddExtraDimProcessXmla(x.pipeline, x.pipelineTableInformation, x.dim));
            impactedMeasureGroups.ForEach(mg => AddMgProcessXmlaWithAddOnlyOverride(mg, new ProcessTypeAndReason(ProcessType.ProcessFull, "Measure Group or referenced dimension changed"), null));
            extraProcessMeasureGroups.ForEach(x => AddExtraMgProcessXmla(x.pipeline, x.pipelineTableInformation, x.mg));
        }

        return batches;
    }

    /// <summary>
    /// Adding the new dimension to the empty database gives it a parent when its process command is
    /// generated.
    /// </summary>
    static Dimension CreateDummyDimension(Database dummyDatabase, DimensionSpecifier dim)
    {
        var result = new Dimension(dim.Name, dim.Id);
        dummyDatabase.Dimensions.Add(result);
        return result;
    }

    /// <summary>
    /// The new measure group is attached to the empty cube, so repeated calls for the same
    /// specifier add further entries to that cube.
    /// </summary>
    static MeasureGroup CreateDummyMeasureGroup(Cube dummyCube, MeasureGroupSpecifier mg)
    {
        var result = new MeasureGroup(mg.Name, mg.Id);
        dummyCube.MeasureGroups.Add(result);
        return result;
    }

    /// <summary>
    /// The partition is attached under the given empty measure group so its path runs through cube
    /// and database.
    /// </summary>
    static Partition CreateDummyPartition(MeasureGroup dummyMeasureGroup, PartitionSpecifier partition)
    {
        var result = new Partition(partition.Name, partition.Id);
        dummyMeasureGroup.Partitions.Add(result);
        return result;
    }

    IReadOnlyList<ChangedDimension> ImpactedDimensions(string newXmla, string existingXmla)
    {
        return _cubeImpactHelper.ImpactedDimensions(newXmla, existingXmla);
    }

    IReadOnlyList<MeasureGroupSpecifier> ImpactedMeasureGroups(string newXmla, string existingXmla)
    {
        return _cubeImpactHelper.ImpactedMeasureGroups(newXmla, existingXmla);
    }

    bool CubeDimensionsChanged(string newXmla, string existingXmla)
    {
        return _cubeImpactHelper.CubeDimensionsChanged(newXmla, existingXmla);
    }

    /// <summary>
    /// An empty list yields false, so no impacted dimensions means no reprocess from this check.
    /// </summary>
    static bool AttributeRelationshipsChanged(IReadOnlyList<ChangedDimension> impactedDimensions)
    {
        return impactedDimensions.Any(d => d.AttributeRelationshipsChanged);
    }

    /// <summary>
    /// ID and name both come from the identifiers generator, the same source that keys the
    /// warehouse time lookup, so the two match for the same pipeline.
    /// </summary>
    DimensionSpecifier DimensionSpecifier(IPipeline pipeline)
    {
        return new DimensionSpecifier(_cubeIdentifiersGenerator.GenerateDimensionId(pipeline), _cubeIdentifiersGenerator.GenerateDimensionName(pipeline));
    }

    /// <summary>
    /// The third value takes the same place that the cube-based providers fill with the measure
    /// group's data source view table name.
    /// </summary>
    MeasureGroupSpecifier MeasureGroupSpecifier(IPipeline pipeline)
    {
        return new MeasureGroupSpecifier(_cubeIdentifiersGenerator.GenerateMeasureGroupId(pipeline), _cubeIdentifiersGenerator.GenerateMeasureGroupName(pipeline), _cubeIdentifiersGenerator.GenerateTableId(pipeline));
    }

    /// <summary>
    /// The empty dimension is disposed once its command string is built; only the string is
    /// returned.
    /// </summary>
    string GetDimensionProcessXmla(Database dummyDatabase, DimensionSpecifier dim, ProcessType processType)
    {
        using var dspDimension = CreateDummyDimension(dummyDatabase, dim);
        return GetProcessXmla(dspDimension, processType);
    }

    string GetMeasureGroupProcessXmla(Cube dummyCube, MeasureGroupSpecifier mg, ProcessType processType)
    {
        using var dspMeasureGroup = CreateDummyMeasureGroup(dummyCube, mg);
        return GetProcessXmla(dspMeasureGroup, processType);
    }

    /// <summary>
    /// A fresh empty measure group is created as the parent of the partition so the partition's
    /// command resolves under the cube.
    /// </summary>
    string GetPartitionProcessXmla(Cube dummyCube, MeasureGroupSpecifier mg, PartitionSpecifier p, ProcessType processType)
    {
        using var dspMeasureGroup = CreateDummyMeasureGroup(dummyCube, mg);
        using var dspPartition = CreateDummyPartition(dspMeasureGroup, p);
        return GetProcessXmla(dspPartition, processType);
    }

    /// <summary>
    /// Only dimension-enabled pipelines are included; ToList runs the table information build,
    /// which queries the database, once per pipeline right away.
    /// </summary>
    IReadOnlyList<(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, DimensionSpecifier dim)> DimensionsToProcess()
    {
        return _pipelines
            .Where(p => p.Analytics.DimensionEnabled)
            .Select(p => (p, BuildPipelineTableInformation(p, p.Schema), DimensionSpecifier(p)))
            .ToList();
    }

    /// <summary>
    /// Same as the dimension list but filtered on the measure group flag; a pipeline with both
    /// flags appears in both lists, each with its own table information.
    /// </summary>
    IReadOnlyList<(IPipeline pipeline, PipelineTableInformation pipelineTableInformation, MeasureGroupSpecifier mg)> MeasureGroupsToProcess()
    {
        return _pipelines
            .Where(p => p.Analytics.MeasureGroupEnabled)
            .Select(p => (p, BuildPipelineTableInformation(p, p.Schema), MeasureGroupSpecifier(p)))
            .ToList();
    }

    /// <summary>
    /// Warning: contains query on database!
    /// </summary>
    PipelineTableInformation BuildPipelineTableInformation(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        // The table ID and final columns depend on the pipeline's materialization mode; the rest
        // of the information comes straight from the pipeline and the calculations provider.
        var (tableId, tableColumn) = TableInfo(pipeline, pipelineSchema);

        return new PipelineTableInformation(
            pipeline.Id,
            pipeline.Name.Display,
            pipeline.DerivedPipelineName,
            tableId,
            tableColumn,
            pipeline.WarehouseKeyColumns(pipelineSchema),
            _dsvCalculationsProvider.DsvCalculations(pipeline),
            pipelineSchema);
    }

    /// <summary>
    /// Warning: contains synchronous db query
    /// </summary>
    (NamedTableId, IReadOnlyList<WarehouseTableColumn>) TableInfo(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        // Change-tracking pipelines read from the change-tracking view and take their columns from
        // the compensating view; every other mode reads the warehouse table with the final schema
        // columns.
        if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges)
        {
            return (_warehouseConnectionInfo.SchemaInfo.Resolve(_tableIdGenerator.CreateChangeTrackingViewId(pipeline)), _changeTrackingCompensatingView.GetFinalSchema(pipeline, pipelineSchema));
        }

        return (_warehouseConnectionInfo.SchemaInfo.Resolve(_tableIdGenerator.CreateWarehouseTableId(pipeline)), _finalSchemaProvider.GetFinalSchemaColumns(pipeline, pipelineSchema));
    }

    /// <summary>
    /// AMO's Find looks the dimension up by ID and returns null when the database has no dimension
    /// with that ID.
    /// </summary>
    static Dimension FindDimension(Database database, DimensionSpecifier dimension)
    {
        return database.Dimensions.Find(dimension.Id);
    }

    static MeasureGroup FindMeasureGroup(Cube cube, MeasureGroupSpecifier measureGroup)
    {
        return cube.MeasureGroups.Find(measureGroup.Id);
    }

    string GetProcessXmla(IMajorObject cubeObject, ProcessType processType)
    {
        return _processXmlaProvider.GetProcessXmla(cubeObject, processType);
    }

    /// <summary>
    /// Zero or a negative limit produces an unbounded parallel command; a positive one caps
    /// concurrency at that number.
    /// </summary>
    string GetParallelXmla(IReadOnlyList<string> xmla)
    {
        return _maxParallel <= 0 ? xmla.GetParallelXmla() : xmla.GetParallelWithMaxXmla(_maxParallel);
    }

    IReadOnlyList<string> ProcessMeasureGroupOfflineXmla(MeasureGroup measureGroup, ProcessType processType) =>
        [GetProcessXmla(measureGroup, processType)];

    /// <summary>
    /// The process command comes first and the table replacement second; the whole data source view
    /// is regenerated on every call, and only this one table is replaced.
    /// </summary>
    IReadOnlyList<string> ProcessPartitionOfflineAddOnlyXmla(Partition partition, DataSourceViewXsTableElement dsvTable)
    {
        var processXmla = GetProcessXmla(partition, ProcessType.ProcessAdd);
        var dsv = GetDataSourceView();
        var mergeXmla = _dsvXmlaProvider.GetDsvXmlaReplaceTables(dsv, _model, [dsvTable]);

        return [processXmla, mergeXmla];
    }

    IReadOnlyList<string> ProcessDimensionOfflineXmla(Dimension dim, ProcessType processType) =>
        [GetProcessXmla(dim, processType)];

    /// <summary>
    /// Same pattern as the partition add-only process: a ProcessAdd command on the dimension, then
    /// a replacement of its single filtered table.
    /// </summary>
    IReadOnlyList<string> ProcessDimensionOfflineAddOnlyXmla(Dimension dim, DataSourceViewXsTableElement dsvTable)
    {
        var processXmla = GetProcessXmla(dim, ProcessType.ProcessAdd);
        var dsv = GetDataSourceView();
        var mergeXmla = _dsvXmlaProvider.GetDsvXmlaReplaceTables(dsv, _model, [dsvTable]);

        return [processXmla, mergeXmla];
    }

    DataSourceView GetDataSourceView()
    {
        return _dsvGenerator.Generate(_model, _warehouseConnectionInfo);
    }

    /// <summary>
    /// The timestamp command is built from the model, its published version, security, the cube's
    /// previous times and the times accumulated in this run.
    /// </summary>
    string GetTimestampUpdateXmla(string databaseId, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, AccumulatedUpdatedTimestamps updatedTimestamps)
    {
        return _dataSourceUpdateXmlaProvider.GetDataSourceXmla(databaseId, _model, _modelVersionProvider, _security, cubeLastProcessedTimestamps, updatedTimestamps);
    }

    /// <summary>
    /// Reads the times recorded in the cube at its last processing, which the judge and the
    /// add-only filters use as lower bounds.
    /// </summary>
    CubeLastProcessedTimestamps RetrieveLastProcessedCreatedTimesFromCube(Database database, Serilog.ILogger logger)
    {
        return _cubeLastProcessedTimestampRetriever.RetrieveLastProcessedTimes(database, logger);
    }

    WarehouseCreatedTimesLookup RetrieveCreatedTimesFromWarehouse(IReadOnlyList<IPipeline> pipelinesProcessed, Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Retrieving warehouse timestamp values to determine which parts of the cube can be incrementally processed");

        // Note this is with no MaterializationMode, so we always retrieve the raw warehouse table date for non-pure CT processing
        var warehouseCreatedTimes = _warehouseCreatedTimesRetriever.RetrieveCreatedTimes(pipelinesProcessed.Where(p => p.Analytics.DimensionEnabled || p.Analytics.MeasureGroupEnabled).ToList(), logger, cancellationToken);
        // The results are split into two dictionaries keyed by generated IDs, so a pipeline with
        // both flags appears in both. Generated IDs must be distinct among those pipelines, since
        // ToDictionary rejects duplicate keys.
        var dimensionCreatedTimesLookup = warehouseCreatedTimes.Where(p => p.Key.Analytics.DimensionEnabled).ToDictionary(p => _cubeIdentifiersGenerator.GenerateDimensionId(p.Key), p => p.Value);
        var measureGroupCreatedTimesLookup = warehouseCreatedTimes.Where(p => p.Key.Analytics.MeasureGroupEnabled).ToDictionary(p => _cubeIdentifiersGenerator.GenerateMeasureGroupId(p.Key), p => p.Value);

        return new WarehouseCreatedTimesLookup(dimensionCreatedTimesLookup, measureGroupCreatedTimesLookup);
    }

    /// <summary>
    /// In the Serilog template, the :l format prints the dimension name as a literal string without
    /// quotes.
    /// </summary>
    static XmlaCommandLogMessage ProcessDimensionLogMessage(DimensionSpecifier dim, ProcessTypeAndReason processTypeAndReason)
    {
        return new("Processing Dimension {DimensionName:l} (ProcessType: {ProcessType}, Reason: {Reason})", [dim.Name, processTypeAndReason.ProcessType, processTypeAndReason.Reason]);
    }

    static XmlaCommandLogMessage ProcessMeasureGroupLogMessage(MeasureGroupSpecifier mg, ProcessTypeAndReason processTypeAndReason)
    {
        return new("Processing Measure Group {MeasureGroupName:l} (ProcessType: {ProcessType}, Reason: {Reason})", [mg.Name, processTypeAndReason.ProcessType, processTypeAndReason.Reason]);
    }

    /// <summary>
    /// Keeps a command next to its log message so empty commands can be filtered out while every
    /// message is kept.
    /// </summary>
    record XmlaCommandWithLogMessage(string XmlaCommand, XmlaCommandLogMessage LogMessage);

    /// <summary>
    /// Abstracts the source of measure groups: the deployed cube or the cube element of new XMLA.
    /// </summary>
    interface IAvailableMeasureGroupsProvider
    {
        IReadOnlyList<MeasureGroupSpecifier> GetAvailableMeasureGroups();
    }

    /// <summary>
    /// Reads measure groups from the cube XML; each measure group element must have ID and Name, as
    /// the ! operator and .Value assume them.
    /// </summary>
    class MeasureGroupsFromCubeElementProvider(XElement cubeElement) : IAvailableMeasureGroupsProvider
    {
        XElement _cubeElement = cubeElement;

        public IReadOnlyList<MeasureGroupSpecifier> GetAvailableMeasureGroups()
        {
            return _cubeElement
                .GetMeasureGroups()
                .Select(mg => new MeasureGroupSpecifier(mg.GetId()!.Value, mg.GetName()!.Value, mg.GetMeasureGroupDsvTableName()))
                .ToList();
        }
    }

    /// <summary>
    /// Reads measure groups from the deployed AMO cube; the table name comes from the measures'
    /// bindings.
    /// </summary>
    class MeasureGroupsFromCubeProvider(Cube cube) : IAvailableMeasureGroupsProvider
    {
        Cube _cube = cube;

        public IReadOnlyList<MeasureGroupSpecifier> GetAvailableMeasureGroups()
        {
            return _cube.MeasureGroups
                .Cast<MeasureGroup>()
                .Select(mg => new MeasureGroupSpecifier(mg.ID, mg.Name, GetDsvTableName(mg)))
                .ToList();
        }

        /// <summary>
        /// The first measure with a column or row binding gives the table ID; measures with other
        /// bindings are skipped, and if none qualifies an exception naming the measure group is
        /// thrown.
        /// </summary>
        static string GetDsvTableName(MeasureGroup mg)
        {
            foreach (Measure m in mg.Measures)
            {
                switch (m.Source.Source)
                {
                    case ColumnBinding cb: return cb.TableID;
                    case RowBinding rb: return rb.TableID;
                }
            }

            throw new MeasureGroupDsvTableNotDetectedException(mg.Name);
        }
    }

    interface IAvailablePartitionsProvider
    {
        IReadOnlyList<PartitionSpecifier> GetAvailablePartitions(MeasureGroupSpecifier measureGroup);
    }

    /// <summary>
    /// Looks up the measure group in the cube XML by ID and lists its partitions, expecting ID and
    /// Name on each partition element.
    /// </summary>
    class PartitionsFromCubeElementProvider(XElement cubeElement) : IAvailablePartitionsProvider
    {
        XElement _cubeElement = cubeElement;

        public IReadOnlyList<PartitionSpecifier> GetAvailablePartitions(MeasureGroupSpecifier measureGroup)
        {
            return _cubeElement
                .GetMeasureGroup(measureGroup.Id)
                .GetPartitions()
                .Select(p => new PartitionSpecifier(p.GetId()!.Value, p.GetName()!.Value))
                .ToList();
        }
    }

    /// <summary>
    /// A measure group missing from the deployed cube yields an empty list instead of null.
    /// </summary>
    class PartitionsFromCubeProvider(Cube cube) : IAvailablePartitionsProvider
    {
        Cube _cube = cube;

        public IReadOnlyList<PartitionSpecifier> GetAvailablePartitions(MeasureGroupSpecifier measureGroup)
        {
            var mg = FindMeasureGroup(_cube, measureGroup.Id);

            return mg?.Partitions
                .Cast<Partition>()
                .Select(p => new PartitionSpecifier(p.ID, p.Name))
                .ToList() ?? [];
        }

        /// <summary>
        /// Returns null when the cube has no measure group with that ID, which the caller turns
        /// into an empty list.
        /// </summary>
        [CanBeNull]
        static MeasureGroup FindMeasureGroup(Cube cube, string measureGroupId)
        {
            return cube.MeasureGroups.Find(measureGroupId);
        }
    }
}
