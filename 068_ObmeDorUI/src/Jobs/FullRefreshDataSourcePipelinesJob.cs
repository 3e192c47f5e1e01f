/*
 * When its children are created, finds every pipeline in the model whose loader depends on the
 * configured data source. It builds one refresh job for those pipelines, passing true as the
 * factory's second argument, and a save job that takes the refresh job as its provider of modified
 * pipelines. RefreshJob and SavePipelinesJob are null until CreateChildren has run.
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

    public class FullRefreshDataSourcePipelinesJob<T>
        : BootstrappingJob,
        IFullRefreshDataSourcePipelinesJob<T>
        where T : IJob, IModifiedPipelinesProvider
    {
        private readonly IReadOnlyModel model;

        private readonly IConfiguredDataSource dataSource;

        private readonly IRefreshPipelinesJobFactory<T> refreshPipelinesJobFactory;

        private readonly IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever;

        private readonly ISavePipelinesJobFactory savePipelinesJobFactory;

        public FullRefreshDataSourcePipelinesJob(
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
        /// Assigned only in CreateChildren; the same instance is handed to the save job factory and
        /// yielded as a child.
        /// </summary>
        public T RefreshJob { get; private set; }

        public ISavePipelinesJob SavePipelinesJob { get; private set; }

        protected override void CreateChildren(ILogger logger)
        {
            // Example: with pipelines A, B and C where only A and C list this data source among
            // their loader's valid dependencies, the ids are [A.Id, C.Id] in model order; if none
            // match, an empty list still reaches the factory.
            var pipelineIds = model.AllPipelines
                .Where(ShouldRefresh)
                .ToList()
                .Select(p => p.Id)
                .ToList();

            // The true argument is what separates this job from the merge refresh job, which
            // passes false.
            RefreshJob = refreshPipelinesJobFactory.CreateJob(pipelineIds, true);

            SavePipelinesJob = savePipelinesJobFactory.CreateJob(new IModifiedPipelinesProvider[] { RefreshJob });
        }

        /// <summary>
        /// A pipeline qualifies when any data source returned for its loader equals the configured
        /// one by Equals; Any stops at the first match.
        /// </summary>
        private bool ShouldRefresh(IPipeline pipeline)
        {
            return validDataSourceDependenciesRetriever
                .GetDataSources(pipeline.Loader)
                .Any(ds => ds.Equals(dataSource));
        }

        /// <summary>
        /// The refresh job is yielded before the save job that reads its modified pipelines.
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
