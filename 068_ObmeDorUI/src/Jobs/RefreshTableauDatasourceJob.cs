/*
 * Refreshes one published Tableau datasource for a model and records how far the warehouse data it
 * reflects has been processed. The job parses the datasource from its stored blob. Only when that
 * parse and the model's Tableau connection info both yield a value does it map the datasource's
 * tables to pipelines, judge each pipeline as full or incremental, trigger the server refresh and
 * save the newest warehouse timestamp seen. Exceptions never escape PerformActionAsync; they
 * become the CouldNotLocateDatasource and FailedException state that IsInError reads, alongside
 * CouldNotParseDatasource.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Tableau;
using ObmeDor.SqlGraph;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.Tableau.Vizportal;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Tableau;
using static ObmeDor.Tableau.TableauDatasource;

namespace ObmeDor.UI.Jobs
{
    // This is a job to refresh an individual datasource. 
    internal class RefreshTableauDatasourceJob : AsyncJob, IRefreshTableauDatasourceJob
    {
        private readonly IModelResourceBase model;
        private readonly ResourceProperties tableauDatasource;
        private readonly IUserResourceService resourceService;
        private readonly ITableauDatasourceRefresher datasourceRefresher;
        private readonly IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository;
        private readonly ITableauConnectionInfoProvider tableauConnectionInfoProvider;
        private readonly IModelSearchForPipelineByTable modelSearchForPipelineByTable;
        private readonly ITableauRefreshTypeJudge tableauRefreshTypeJudge;
        private readonly ProcessDataLoadType processDataLoadType;
        private readonly IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever;

        public RefreshTableauDatasourceJob(
            IModelResourceBase modelResource,
            ResourceProperties tableauDatasource,
            IUserResourceService resourceService,
            ITableauDatasourceRefresher datasourceRefresher,
            IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository,
            ITableauConnectionInfoProvider tableauConnectionInfoProvider,
            IModelSearchForPipelineByTable modelSearchForPipelineByTable,
            ITableauRefreshTypeJudge tableauRefreshTypeJudge,
            ProcessDataLoadType processDataLoadType,
            IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever)
        {
            model = modelResource;
            this.tableauDatasource = tableauDatasource;
            this.resourceService = resourceService;
            this.datasourceRefresher = datasourceRefresher;
            this.publishedTableauDatasourceRepository = publishedTableauDatasourceRepository;
            this.tableauConnectionInfoProvider = tableauConnectionInfoProvider;
            this.modelSearchForPipelineByTable = modelSearchForPipelineByTable;
            this.tableauRefreshTypeJudge = tableauRefreshTypeJudge;
            this.processDataLoadType = processDataLoadType;
            this.warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
            // Starts empty so IsInError stays false until the general catch stores an exception.
            FailedException = Maybe.None<Exception>();
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override async Task PerformActionAsync(Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            // Every log line from this run carries the datasource's default-culture name, which
            // tells sibling jobs apart in the log.
            var contextLogger = logger.ForContext("TableauDataSourceName", tableauDatasource.Name.DefaultCultureValue);

            try
            {
                // FromBytes comes from the static TableauDatasource import and yields a Maybe; an
                // empty result sends the job to the skip branch below.
                var datasourceMaybe = FromBytes(ContextualResourceService.GetForRead<GarmeFen.Core.Resources.Blobs.Blob>(resourceService, tableauDatasource.Id)
                    .BinaryData, tableauDatasource.Name.Value);

                var connectionInfoMaybe = tableauConnectionInfoProvider.ConnectionInfo(model);

                // The refresh runs only when both Maybes hold a value. If either is empty, the Or
                // branch flags the datasource as unparsable and finishes without calling the
                // refresher.
                await (datasourceMaybe, connectionInfoMaybe)
                    .WhenAll((datasource, connection) => RefreshDataSource(contextLogger, datasource, connection, cancellationToken))
                    .Or(() =>
                    {
                        contextLogger.Debug("Skipping Refreshing Tableau datasource. No connection or datasource could not be parsed.");
                        CouldNotParseDatasource = true;
                        return Task.CompletedTask;
                    })
                    .ConfigureAwait(false);
            }
            catch (TableauDatasourceNotFoundException ex)
            {
                contextLogger.Information(ex, "Failed to refresh Tableau datasource. It could not be found on the Tableau server.");
                CouldNotLocateDatasource = true;
            }
            catch (Exception ex)
            {
                contextLogger.Error(ex, "Failed to refresh Tableau datasource.");
                FailedException = ex.Maybe();
            }
        }

        private async Task RefreshDataSource(
            Serilog.ILogger logger,
            ITableauDatasource datasource,
            ObmeDor.Tableau.ConnectionInfo connection,
            CancellationToken cancellationToken)
        {
            // A datasource without a repository id cannot be matched to its published record, so
            // this throws and the general catch stores the exception.
            var repositoryId = datasource.RepositoryId.OrThrow(new InvalidTableauDatasourceException());
            // Deferred query: it is re-evaluated each time it is enumerated, here by the pipeline
            // lookup and again by the debug log.
            var tables =  datasource
                            .Tables
                            .Select(ConvertToNamedTableId);

            // Tables with no matching pipeline are dropped. The list is materialised because it
            // feeds both the created-times lookup and the per-pipeline judgement.
            var pipelines = tables
                .Select(modelSearchForPipelineByTable.Find)
                .Values()
                .ToList();
            logger.Debug("Retrieving warehouse timestamp values to determine if the Tableau datasource can be incrementally processed");
            var createdTimesForEachPipeline = warehouseCreatedTimesRetriever.RetrieveCreatedTimes(
                pipelines,
                logger,
                cancellationToken);
            // Null when this datasource has no recorded processed timestamp.
            var lastProcessedTimestamp = publishedTableauDatasourceRepository.LastProcessedTimestamp(repositoryId).OrNullable();
            logger.Debug("Tableau datasource uses these tables: {Tables}", tables);

            var refreshType = pipelines.Select(
                    pipeline => tableauRefreshTypeJudge.RefreshType(pipeline, processDataLoadType, lastProcessedTimestamp, createdTimesForEachPipeline))
                    .ToList();

            // Full wins if any pipeline asks for it or if no pipeline was found. Judgements Full
            // and Incremental give Full, an empty list gives Full, and only all-Incremental gives
            // Incremental. The judge's RefreshType and the Vizportal RefreshType passed to the
            // refresher are separate enums.
            var refreshTypeToUse = refreshType.Any(reason => reason.ProcessType == Tableau.RefreshType.Full) || refreshType.None()
                ? ObmeDor.Tableau.Vizportal.RefreshType.Full
                : ObmeDor.Tableau.Vizportal.RefreshType.Incremental;
            logger.Debug(
                "Refreshing Tableau datasource using refreshType: {RefreshType}. Reasons: {FullRefreshReasons}",
                refreshTypeToUse,
                refreshType.Where(r => r.ProcessType == Tableau.RefreshType.Full).Select(r => r.Reason));

            // The published record supplies the id that the refresher targets.
            var pushedDatasource = publishedTableauDatasourceRepository.Retrieve(repositoryId);

            await datasourceRefresher
                .RefreshDatasource(connection, pushedDatasource.Id, refreshTypeToUse, cancellationToken)
                .ConfigureAwait(false);

            // Each pipeline contributes up to two timestamps, its latest created time and its most
            // recent full load, either of which may be absent.
            var dateTimesPelvazo = createdTimesForEachPipeline.SelectMany(pipeline => new Maybe<DateTime>[]
                { pipeline.Value.LatestCreatedTime.Maybe(), pipeline.Value.MostRecentFullLoad.Maybe() });

            var valuesFound = dateTimesPelvazo.Values().ToList();
            // The newest timestamp becomes the new mark: pipeline A with created 10:00 and full
            // load 08:00, plus pipeline B with created 09:00, gives 10:00. With no timestamps at
            // all the mark is None, which also keeps Max off an empty list.
            var newLastProcessedTimestamp = valuesFound.None()
                ? Maybe.None<DateTime>()
                : valuesFound.Max().Maybe();

            // Reached only after the server refresh finished without throwing, so a failed refresh
            // leaves the previous timestamp in place.
            publishedTableauDatasourceRepository.Refreshed(repositoryId, newLastProcessedTimestamp);
        }

        private static NamedTableId ConvertToNamedTableId(DatasourceTable table) =>
            new(table.Schema, table.Table);

        /// <summary>
        /// Any of the three failure outcomes counts as an error for the job.
        /// </summary>
        protected override bool IsInError => CouldNotParseDatasource || CouldNotLocateDatasource || FailedException.Any();

        public bool CouldNotParseDatasource { get; private set; }

        public bool CouldNotLocateDatasource { get; private set; }

        /// <summary>
        /// The parent job sorts its children by this name.
        /// </summary>
        public string DatasourceName => tableauDatasource.Name.Value;

        public Maybe<Exception> FailedException { get; private set; }
    }
}
