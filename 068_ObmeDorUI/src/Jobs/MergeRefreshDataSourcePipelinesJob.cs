/*
 * When its children are created, collects the pipelines in the model whose loader depends on the
 * configured data source. It builds a refresh job for them with false as the factory's second
 * argument, then a save job fed by that refresh job's modified pipelines. Both properties stay
 * null until CreateChildren assigns them, and they are then yielded as refresh followed by save.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Linq;

    using Serilog;

    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Jobs;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.Core.Source;
    using ObmeDor.UICore;

    #endregion

    public class MergeRefreshDataSourcePipelinesJob<T>
        : BootstrappingJob,
        IMergeRefreshDataSourcePipelinesJob<T>
        where T : IJob, IModifiedPipelinesProvider
    {
        private readonly IReadOnlyModel model;

        private readonly IConfiguredDataSource dataSource;

        private readonly IRefreshPipelinesJobFactory<T> refreshPipelinesJobFactory;

        private readonly IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever;

        private readonly ISavePipelinesJobFactory savePipelinesJobFactory;

        public MergeRefreshDataSourcePipelinesJob(
            IReadOnlyModel model,
            IConfiguredDataSource dataSource,
            IRefreshPipelinesJobFactory<T> refreshPipelinesJobFactory,
            IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever,
            ISavePipelinesJobFactory savePipelinesJobFactory)
        {
            this.model = model;
            this.dataSource = dataSource;
            this.refreshPipelinesJobFactory = refreshPipelinesJobFactory;
            this.validDataSourceDependenciesRetriever = validDataSourceDependenciesRetriever;
            this.savePipelinesJobFactory = savePipelinesJobFactory;
        }

        /// <summary>
        /// Set only in CreateChildren; the save job factory receives this same object as its single
        /// modified-pipelines provider.
        /// </summary>
        public T RefreshJob { get; private set; }

        public ISavePipelinesJob SavePipelinesJob { get; private set; }

        protected override void CreateChildren(ILogger logger)
        {
            // Example: if pipelines X and Y both have this data source among their loader's valid
            // dependencies and Z does not, the ids are [X.Id, Y.Id] in model order; with no match,
            // an empty list is passed on.
            var pipelineIds = model.AllPipelines
                .Where(ShouldRefresh)
                .ToList()
                .Select(p => p.Id)
                .ToList();

            // Passing false is the only difference from the full refresh job, which passes true
            // here.
            RefreshJob = refreshPipelinesJobFactory.CreateJob(pipelineIds, false);

            SavePipelinesJob = savePipelinesJobFactory.CreateJob(new IModifiedPipelinesProvider[] { RefreshJob });
        }

        /// <summary>
        /// Equality uses the data source's Equals; a pipeline whose loader yields no data sources
        /// is never refreshed.
        /// </summary>
        private bool ShouldRefresh(IPipeline pipeline)
        {
            return validDataSourceDependenciesRetriever
                .GetDataSources(pipeline.Loader)
                .Any(ds => ds.Equals(dataSource));
        }

        /// <summary>
        /// Refresh comes before save, matching the save job's dependency on the refresh job's
        /// results.
        /// </summary>
        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                yield return RefreshJob;
                yield return SavePipelinesJob;
            }
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.TerminateAndBubbleException;
    }
}
