/*
 * Adapts a full virtual-company refresh job into a progress task that can be tracked by its
 * dispatch id. CreateViewModel hands the job to the general refresh view-model factory along with
 * a nested factory for the RefreshVirtualCompaniesJob step. That nested factory passes the
 * schema-refresh view-model factory on to RefreshVirtualCompaniesJobViewModel, which builds the
 * child job rows. The time formatter given to the constructor is used by the whole tree.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.DataSource.DynamicsAx.Smart.Models;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Controllers.Helper
{
    public class RefreshVirtualCompaniesTask : JobProgressTask<IFullRefreshDataSourcePipelinesJob<RefreshVirtualCompaniesJob>>
    {
        private readonly IRefreshDataSourcePipelinesJobViewModelFactory _jobViewModelFactory;
        private readonly IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> _refreshSchemasJobViewModelFactory;
        private readonly ITimeFormatter _timeFormatter;

        public RefreshVirtualCompaniesTask(IFullRefreshDataSourcePipelinesJob<RefreshVirtualCompaniesJob> job,
            IRefreshDataSourcePipelinesJobViewModelFactory jobViewModelFactory,
            IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshSchemasJobViewModelFactory,
            ITimeFormatter timeFormatter,
            string dispatchId) : base(job)
        {
            _jobViewModelFactory = jobViewModelFactory;
            _refreshSchemasJobViewModelFactory = refreshSchemasJobViewModelFactory;
            _timeFormatter = timeFormatter;
            DispatchId = dispatchId;
        }

        /// <summary>
        /// Get-only and set once in the constructor, so a task keeps the same dispatch id for its
        /// whole life.
        /// </summary>
        public override string DispatchId { get; }

        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            // Each call builds a fresh view-model tree and a fresh nested factory; nothing is
            // cached between calls.
            return _jobViewModelFactory.CreateViewModel(Job, new RefreshVirtualCompaniesJobViewModelFactory(_refreshSchemasJobViewModelFactory), _timeFormatter);
        }

        /// <summary>
        /// The general factory needs a per-job-type factory. This one supplies the
        /// RefreshVirtualCompaniesJob type and carries the schema-refresh factory through to the
        /// view model.
        /// </summary>
        private class RefreshVirtualCompaniesJobViewModelFactory : IRefreshDataSourcePipelinesRefreshJobViewModelFactory<RefreshVirtualCompaniesJob>
        {
            private readonly IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> _refreshSchemasJobViewModelFactory;

            public RefreshVirtualCompaniesJobViewModelFactory(IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>
                refreshSchemasJobViewModelFactory)
            {
                _refreshSchemasJobViewModelFactory = refreshSchemasJobViewModelFactory;
            }

            public IJobViewModelTreeNode CreateViewModel(RefreshVirtualCompaniesJob job, ITimeFormatter timeFormatter)
            {
                return new RefreshVirtualCompaniesJobViewModel(job, timeFormatter, _refreshSchemasJobViewModelFactory);
            }
        }
    }
}
