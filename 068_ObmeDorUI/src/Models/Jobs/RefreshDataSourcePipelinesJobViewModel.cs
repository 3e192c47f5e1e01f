/*
 * Builds the root node for refreshing a data source's pipelines. It is generic over the kind of
 * refresh job, which must be a job that also provides modified pipelines. A factory that knows the
 * concrete TRefreshJob type builds the refresh child, while the save step uses
 * SavePipelinesJobViewModel directly. Either child is left out when its job is null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    public class RefreshDataSourcePipelinesJobViewModel<TRefreshJob> : JobViewModelTreeNode, IJobViewModelTreeRootNode where TRefreshJob : IJob, IModifiedPipelinesProvider
    {
        private IRefreshDataSourcePipelinesJob<TRefreshJob> _job;
        /// <summary>
        /// Supplies the view model for the refresh job, since this class cannot construct one for
        /// an arbitrary TRefreshJob itself.
        /// </summary>
        private IRefreshDataSourcePipelinesRefreshJobViewModelFactory<TRefreshJob> _refreshJobViewModelFactory;
        private ITimeFormatter _timeFormatter;

        public RefreshDataSourcePipelinesJobViewModel(IRefreshDataSourcePipelinesJob<TRefreshJob> job, IRefreshDataSourcePipelinesRefreshJobViewModelFactory<TRefreshJob> refreshJobViewModelFactory, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _refreshJobViewModelFactory = refreshJobViewModelFactory;
            _timeFormatter = timeFormatter;
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                if (_job.RefreshJob != null)
                {
                    // The factory gets the same time formatter that the save node receives.
                    yield return _refreshJobViewModelFactory.CreateViewModel(_job.RefreshJob, _timeFormatter);
                }

                // A null save job yields no save node, so the tree may have zero, one or two
                // children.
                if (_job.SavePipelinesJob != null)
                {
                    yield return new SavePipelinesJobViewModel(_job.SavePipelinesJob, _timeFormatter);
                }
            }
        }
    }
}
