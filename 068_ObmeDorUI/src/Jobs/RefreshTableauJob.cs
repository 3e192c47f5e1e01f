/*
 * Refreshes every Tableau datasource of a model as child jobs of one bootstrapping job.
 * CreateChildrenAsync first tests the Tableau connection. On success it builds one
 * RefreshTableauDatasourceJob per datasource, all sharing this job's injected services and the
 * data load type from the process options, sorted by datasource name. On failure it substitutes a
 * single placeholder child that only records a server-not-available error. BootstrappedChildren
 * hands out whichever list CreateChildrenAsync last assigned; before it runs, the list is empty.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Tableau;
using ObmeDor.Tableau;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Tableau;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// Autofac creates a fresh instance on each resolution, so child lists and the state they
    /// record are not shared between resolutions.
    /// </summary>
    [InstancePerDependency]
    internal class RefreshTableauJob : AsyncBootstrappingJob, IRefreshTableauJob
    {
        private readonly IModelResourceBase model;
        private readonly IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider;
        private readonly IUserResourceService resourceService;
        private readonly ITableauDatasourceRefresher datasourceRefresher;
        private readonly IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository;
        private readonly ITableauConnectionInfoProvider tableauConnectionInfoProvider;
        private readonly IModelSearchForPipelineByTable modelSearchForPipelineByTable;
        private readonly ITableauRefreshTypeJudge tableauRefreshTypeJudge;
        private readonly ProcessOptions processOptions;
        private readonly IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever;
        private readonly ITableauConnectionTester tableauConnectionTester;

        public RefreshTableauJob(
            IModelResourceBase modelResource,
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IUserResourceService resourceService,
            ITableauDatasourceRefresher datasourceRefresher,
            IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository,
            ITableauConnectionInfoProvider tableauConnectionInfoProvider,
            IModelSearchForPipelineByTable modelSearchForPipelineByTable,
            ITableauRefreshTypeJudge tableauRefreshTypeJudge,
            ProcessOptions processOptions,
            IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever,
            ITableauConnectionTester tableauConnectionTester)
        {
            model = modelResource;
            this.modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            this.resourceService = resourceService;
            this.datasourceRefresher = datasourceRefresher;
            this.publishedTableauDatasourceRepository = publishedTableauDatasourceRepository;
            this.tableauConnectionInfoProvider = tableauConnectionInfoProvider;
            this.modelSearchForPipelineByTable = modelSearchForPipelineByTable;
            this.tableauRefreshTypeJudge = tableauRefreshTypeJudge;
            this.processOptions = processOptions;
            this.warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
            this.tableauConnectionTester = tableauConnectionTester;
            // Empty until CreateChildrenAsync runs, so reading the children earlier yields
            // nothing.
            RefreshTableauDatasourceJobs = new List<IRefreshTableauDatasourceJob>();
        }

        public override JobErrorBehavior ErrorBehavior { get; }
        public IReadOnlyList<IRefreshTableauDatasourceJob> RefreshTableauDatasourceJobs { get; private set; }

        /// <summary>
        /// An iterator: the property is read only when the sequence is enumerated, so it reflects
        /// the list assigned by CreateChildrenAsync even if the enumerable was obtained earlier.
        /// </summary>
        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                foreach (var datasourceRefreshJob in RefreshTableauDatasourceJobs)
                {
                    yield return datasourceRefreshJob;
                }
            }
        }

        protected override async Task CreateChildrenAsync(Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            // Tested once for the whole model, so an unreachable server produces one placeholder
            // failure instead of one failure per datasource.
            var connectionOk = await tableauConnectionTester.Test(cancellationToken);
            if (connectionOk)
            {
                // ToList fixes the job instances. Without it, each enumeration of
                // BootstrappedChildren would build fresh jobs and lose the flags and exception
                // they record while running. Ordering uses each datasource's Name.Value.
                RefreshTableauDatasourceJobs = modelSubResourcePropertiesProvider.TableauDatasources
                    .Select(datasource => new RefreshTableauDatasourceJob(
                        model,
                        datasource,
                        resourceService,
                        datasourceRefresher,
                        publishedTableauDatasourceRepository,
                        tableauConnectionInfoProvider,
                        modelSearchForPipelineByTable,
                        tableauRefreshTypeJudge,
                        processOptions.ProcessDataLoadType,
                        warehouseCreatedTimesRetriever)
                    )
                    .OrderBy(job => job.DatasourceName)
                    .ToList();
            }
            else
            {
                // The placeholder stands in for all datasources and records the unavailable server
                // when it runs.
                RefreshTableauDatasourceJobs =
                    new IRefreshTableauDatasourceJob[] { new TableauServerNotAvailableRefreshTableauJob() };
            }
        }
    }

    /// <summary>
    /// Placeholder child used when the connection test fails; it runs no refresh and only carries
    /// the failure into the child list.
    /// </summary>
    public class TableauServerNotAvailableRefreshTableauJob : IRefreshTableauDatasourceJob
    {
        public JobState State { get; }
        public JobResult Result { get; }
        public DateTime? StartTime { get; }
        public DateTime? EndTime { get; }
        public IEnumerable<ITaskFailureContext> FailureReasons { get; set; }
        /// <summary>
        /// Unlike the real datasource jobs, which report Continue, this one reports Fail.
        /// </summary>
        public JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// Sets an empty name and a failure carrying the localized server-not-available text;
        /// nothing else happens.
        /// </summary>
        public async Task RunAsync(Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            DatasourceName = "";
            FailedException =
                new Exception(ModelText.TableauServerNotAvailable).Maybe();

            // Task.Delay(0) completes at once; it only gives the async method something to await.
            await Task.Delay(0).ConfigureAwait(false);
        }

        public bool CouldNotLocateDatasource { get; }
        public bool CouldNotParseDatasource { get; }
        public string DatasourceName { get; set; }
        public Maybe<Exception> FailedException { get; set; }
    }
}
