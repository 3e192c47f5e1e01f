/*
 * Builds XMLA command batches that fully process an Analysis Services database, either as one
 * online batch for the whole database or as one offline batch per dimension and measure group.
 * Both paths first read last-processed timestamps from the cube and created times from the
 * warehouse. They then feed object IDs into an UpdatedTimesAccumulator and pair each process
 * command with a data-source update command built from the accumulator's current timestamps. The
 * model, security, XMLA providers, ID generator and parallelism limit are fixed at construction,
 * so one instance serves one model.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Microsoft.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Security;
using log = Serilog.ILogger;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class AnalysisServicesModelCubeProcessor : IAnalysisServicesModelCubeProcessor
    {
        private readonly IReadOnlyModel model;
        private readonly IPublishedModelVersionProvider modelVersionProvider;
        private readonly ModelSecurity security;
        private readonly IAnalysisServicesProcessXmlaProvider processXmlaProvider;
        private readonly AnalysisServicesDataSourceUpdateXmlaProvider dataSourceUpdateXmlaProvider;
        private readonly IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever;
        private readonly IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator;
        private readonly ICubeLastProcessedTimestampRetriever cubeLastProcessedTimestampRetriever;
        /// <summary>
        /// Above zero, the online process command is wrapped with this limit; zero or below leaves
        /// it unwrapped. The offline path never uses it.
        /// </summary>
        private readonly int maxParallel;

        /// <summary>
        /// Both paths process with ProcessFull only; no other process type is produced here.
        /// </summary>
        private const ProcessType FullProcessType = ProcessType.ProcessFull;

        public AnalysisServicesModelCubeProcessor([NotNull] IReadOnlyModel model, [NotNull] IPublishedModelVersionProvider modelVersionProvider, [NotNull] ModelSecurity security,
                                                  [NotNull] IAnalysisServicesProcessXmlaProvider processXmlaProvider, [NotNull] AnalysisServicesDataSourceUpdateXmlaProvider dataSourceUpdateXmlaProvider,
                                                  [NotNull] IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever, [NotNull] IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator,
                                                  [NotNull] ICubeLastProcessedTimestampRetriever cubeLastProcessedTimestampRetriever, int maxParallel)
        {
            this.model = model;
            this.modelVersionProvider = modelVersionProvider;
            this.security = security;
            this.processXmlaProvider = processXmlaProvider;
            this.dataSourceUpdateXmlaProvider = dataSourceUpdateXmlaProvider;
            this.warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
            this.cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            this.cubeLastProcessedTimestampRetriever = cubeLastProcessedTimestampRetriever;
            this.maxParallel = maxParallel;
        }

        /// <summary>
        /// The online path takes dimension and measure group IDs from the model's pipelines, not
        /// from the database object, and produces a single timestamp update after all of them are
        /// added.
        /// </summary>
        [NotNull]
        public XmlaCommandBatch FullProcessOnlineXmla([NotNull] Database database,
            [NotNull] log logger, CancellationToken cancellationToken)
        {
            var cubeLastProcessedTimestamps = RetrieveLastProcessedCreatedTimesFromCube(database, logger);
            var updatedTimesRetriever = new UpdatedTimesAccumulator(RetrieveCreatedTimesFromWarehouse(logger, cancellationToken));

            string updateTimestampsCommand;
            string processCommand;

            // Only pipelines with dimensions enabled contribute, so a dimension present in the
            // database but not in the model is not fed to the accumulator.
            foreach (var dimensionSpecifier in ModelDimensions())
            {
                updatedTimesRetriever.UpdateDimensionTime(dimensionSpecifier.Id);
            }

            foreach (var measureGroupSpecifier in ModelMeasureGroups())
            {
                updatedTimesRetriever.UpdateMeasureGroupTime(measureGroupSpecifier.Id);
            }
            // Generated after both loops, so it reflects every model dimension and measure group
            // at once.
            updateTimestampsCommand = GetTimestampUpdateXmla(database.ID, cubeLastProcessedTimestamps, updatedTimesRetriever.UpdatedTimestamps);
            processCommand = GetProcessXmla(database, FullProcessType);            

            if (maxParallel > 0)
            {
                // With maxParallel 4, the single process command is placed in a one-element array
                // and wrapped by GetParallelWithMaxXmla(4).
                processCommand = new[] { processCommand }.GetParallelWithMaxXmla(maxParallel);
            }

            var processDatabase = new XmlaCommandLogMessage("Processing Database (ProcessType: {ProcessType})", FullProcessType);
            // The timestamp update comes first in the batch, then the database processing; the
            // batch carries a single log message for the whole database.
            return new XmlaCommandBatch(new[] { updateTimestampsCommand, processCommand }, new [] { processDatabase });
        }

        /// <summary>
        /// The offline path walks the database object itself and yields one batch per dimension,
        /// then one per measure group. In each batch the process command comes before the timestamp
        /// update.
        /// </summary>
        [NotNull]
        public IReadOnlyList<XmlaCommandBatch> FullProcessOfflineXmla([NotNull] Database database,
                                [NotNull] log logger,
                                CancellationToken cancellationToken)
        {
            var cubeLastProcessedTimestamps = RetrieveLastProcessedCreatedTimesFromCube(database, logger);
            var updatedTimesRetriever = new UpdatedTimesAccumulator(RetrieveCreatedTimesFromWarehouse(logger, cancellationToken));
            var result = new List<XmlaCommandBatch>();

            string updateTimestampsCommand;
            string processDimensionCommand;
            string processMeasureGroupCommand;

            foreach (Dimension dimension in database.Dimensions)
            {
                updatedTimesRetriever.UpdateDimensionTime(dimension.ID);

                processDimensionCommand = GetProcessXmla(dimension, FullProcessType);
                // Built after the current dimension is added to the shared accumulator, so each
                // later batch is built with every earlier object already fed in.
                updateTimestampsCommand = GetTimestampUpdateXmla(database.ID, cubeLastProcessedTimestamps, updatedTimesRetriever.UpdatedTimestamps);

                var processDimension = ProcessDimensionLogMessage(dimension, FullProcessType);
                result.Add(new XmlaCommandBatch(new[] { processDimensionCommand, updateTimestampsCommand }, new[] { processDimension }));
            }

            // Only the measure groups of the first cube in the database are visited; any other
            // cubes get no batches here.
            foreach (MeasureGroup measureGroup in database.Cubes[0].MeasureGroups)
            {
                updatedTimesRetriever.UpdateMeasureGroupTime(measureGroup.ID);

                processMeasureGroupCommand = GetProcessXmla(measureGroup, FullProcessType);
                updateTimestampsCommand = GetTimestampUpdateXmla(database.ID, cubeLastProcessedTimestamps, updatedTimesRetriever.UpdatedTimestamps);

                var processMeasureGroup = ProcessMeasureGroupLogMessage(measureGroup, FullProcessType);
                result.Add(new XmlaCommandBatch(new[] { processMeasureGroupCommand, updateTimestampsCommand }, new[] { processMeasureGroup }));
            }

            return result;
        }

        private string GetProcessXmla([NotNull] IMajorObject cubeObject, ProcessType processType)
        {
            return processXmlaProvider.GetProcessXmla(cubeObject, processType);
        }

        /// <summary>
        /// Model, version provider and security come from the fields, so only the database ID and
        /// the two timestamp sets vary between calls.
        /// </summary>
        private string GetTimestampUpdateXmla(string databaseId, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            return dataSourceUpdateXmlaProvider.GetDataSourceXmla(databaseId, model, modelVersionProvider, security, cubeLastProcessedTimestamps, updatedTimestamps);
        }

        private CubeLastProcessedTimestamps RetrieveLastProcessedCreatedTimesFromCube(Database database, log logger)
        {
            return cubeLastProcessedTimestampRetriever.RetrieveLastProcessedTimes(database, logger);
        }

        /// <summary>
        /// Only pipelines with a dimension or measure group enabled are queried. Their created
        /// times are then split into two lookups keyed by generated cube object IDs.
        /// </summary>
        private WarehouseCreatedTimesLookup RetrieveCreatedTimesFromWarehouse(log logger, CancellationToken cancellationToken)
        {
            logger.Debug("Retrieving warehouse timestamp values to determine which parts of the cube can be incrementally processed");
            var analyticsPipelines = model.AllPipelines
                .Where(p => p.Analytics.DimensionEnabled || p.Analytics.MeasureGroupEnabled)
                .ToList();
            var pipelineTimestamps = warehouseCreatedTimesRetriever.RetrieveCreatedTimes(analyticsPipelines, logger, cancellationToken);

            // ToDictionary throws if two pipelines generate the same dimension ID. A pipeline with
            // both flags set appears in both lookups.
            var dimensionCreatedTimes = pipelineTimestamps.Where(p => p.Key.Analytics.DimensionEnabled)
                .ToDictionary(p => cubeIdentifiersGenerator.GenerateDimensionId(p.Key), p => p.Value);

            var measureGroupCreatedTimes = pipelineTimestamps.Where(p => p.Key.Analytics.MeasureGroupEnabled)
                .ToDictionary(p => cubeIdentifiersGenerator.GenerateMeasureGroupId(p.Key), p => p.Value);

            return new WarehouseCreatedTimesLookup(dimensionCreatedTimes, measureGroupCreatedTimes);
        }

        [NotNull]
        private static XmlaCommandLogMessage ProcessDimensionLogMessage(Dimension dimension, ProcessType processType)
        {
            // The ":l" format specifier makes Serilog render the name as a literal without quotes.
            return new XmlaCommandLogMessage("Processing Dimension {DimensionName:l} (ProcessType: {ProcessType})",
                dimension.Name, processType);
        }

        [NotNull]
        private static XmlaCommandLogMessage ProcessMeasureGroupLogMessage(MeasureGroup measureGroup, ProcessType processType)
        {
            return new XmlaCommandLogMessage("Processing Measure Group {MeasureGroupName:l} (ProcessType: {ProcessType})", measureGroup.Name, processType);
        }

        /// <summary>
        /// Builds each specifier with both ID and name, although the online path reads only the ID.
        /// </summary>
        private IReadOnlyList<DimensionSpecifier> ModelDimensions()
        {
            return model.AllPipelines.Where(p => p.Analytics.DimensionEnabled).Select(p => DimensionSpecifier(p)).ToList();
        }

        private IReadOnlyList<MeasureGroupSpecifier> ModelMeasureGroups()
        {
            return model.AllPipelines.Where(p => p.Analytics.MeasureGroupEnabled).Select(p => MeasureGroupSpecifier(p)).ToList();
        }

        private DimensionSpecifier DimensionSpecifier(IPipeline pipeline)
        {
            return new DimensionSpecifier(cubeIdentifiersGenerator.GenerateDimensionId(pipeline), cubeIdentifiersGenerator.GenerateDimensionName(pipeline));
        }

        private MeasureGroupSpecifier MeasureGroupSpecifier(IPipeline pipeline)
        {
            // Measure group specifiers also carry the generated table ID for the same pipeline.
            return new MeasureGroupSpecifier(cubeIdentifiersGenerator.GenerateMeasureGroupId(pipeline), cubeIdentifiersGenerator.GenerateMeasureGroupName(pipeline), cubeIdentifiersGenerator.GenerateTableId(pipeline));
        }
    }
}
