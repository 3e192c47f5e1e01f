/*
 * View model for a whole virtual-company refresh job. It shows three child rows in a fixed order:
 * table collections, pipeline schemas, then pipeline reconfiguration. The schema row comes from an
 * injected factory, while the other two rows are built directly, all from sub-jobs of the one
 * refresh job.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Models
{
    public class RefreshVirtualCompaniesJobViewModel : JobViewModel
    {
        /// <summary>
        /// Kept with its concrete type, which exposes the three sub-jobs the children are built
        /// from.
        /// </summary>
        private readonly RefreshVirtualCompaniesJob _refreshVirtualCompaniesJob;
        private readonly IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> _refreshSchemasJobViewModelFactory;
        /// <summary>
        /// Also stored here because each child view model needs the same formatter the base
        /// receives.
        /// </summary>
        private readonly ITimeFormatter _timeFormatter;

        public RefreshVirtualCompaniesJobViewModel(RefreshVirtualCompaniesJob refreshVirtualCompaniesJob, ITimeFormatter timeFormatter,
            IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshSchemasJobViewModelFactory)
            : base(refreshVirtualCompaniesJob, timeFormatter)
        {
            _refreshVirtualCompaniesJob = refreshVirtualCompaniesJob;
            _timeFormatter = timeFormatter;
            _refreshSchemasJobViewModelFactory = refreshSchemasJobViewModelFactory;
        }

        public override Enum Code => RefreshVirtualCompaniesJobCode.RefreshVirtualCompanies;

        public override string Id => GetType().ToString();

        /// <summary>
        /// An iterator: the children are built anew on every enumeration, so enumerating twice
        /// gives different view-model objects for the same sub-jobs.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield return new RefreshTableCollectionsJobViewModel(_refreshVirtualCompaniesJob.RefreshTableCollectionsJob, _timeFormatter);
                yield return _refreshSchemasJobViewModelFactory.CreateViewModel(_refreshVirtualCompaniesJob.RefreshPipelineSchemasJob, _timeFormatter);
                yield return new ReconfigurePipelinesJobViewModel(_refreshVirtualCompaniesJob.ReconfigurePipelinesJob, _timeFormatter);
            }
        }
    }
}
