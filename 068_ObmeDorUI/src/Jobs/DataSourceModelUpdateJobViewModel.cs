/*
 * Presents the data source model update job as the root of a job view model tree, with the job's
 * state read through a JobStateProvider. The children follow the job's bootstrapping. Before it,
 * there is one placeholder node. After it, there is a node for the update job built by the
 * injected factory, then a save node that uses the time formatter.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Jobs
{
	public class DataSourceModelUpdateJobViewModel<TUpdateJob> : JobViewModelTreeNode, IJobViewModelTreeRootNode where TUpdateJob : IJob
	{
		private readonly DataSourceModelUpdateJob<TUpdateJob> dataSourceModelUpdateJob;
		private readonly IJobViewModelFactory<TUpdateJob> updateJobJobViewModelFactory;
		private readonly ITimeFormatter timeFormatter;

		public DataSourceModelUpdateJobViewModel(DataSourceModelUpdateJob<TUpdateJob> dataSourceModelUpdateJob, IJobViewModelFactory<TUpdateJob> updateJobJobViewModelFactory, ITimeFormatter timeFormatter)
			: base(new JobStateProvider(dataSourceModelUpdateJob))
		{
			this.dataSourceModelUpdateJob = dataSourceModelUpdateJob;
			this.updateJobJobViewModelFactory = updateJobJobViewModelFactory;
			this.timeFormatter = timeFormatter;
		}

		public override IEnumerable<IJobViewModelTreeNode> ChildJobs
		{
			get
			{
				// The flag is checked on every enumeration, so the children switch from the
				// placeholder to real nodes once the job bootstraps. New view model instances are
				// created each time.
				if(dataSourceModelUpdateJob.HasBeenBootstrapped)
				{
					yield return updateJobJobViewModelFactory.CreateJobViewModel(dataSourceModelUpdateJob.UpdateJob);
					yield return new SaveDataSourceAndPipelinesJobViewModel(dataSourceModelUpdateJob.SaveJob, timeFormatter);
				}
				else
				{
					yield return new DataSourceModelUpdatePlaceholderJobViewModel<TUpdateJob>(dataSourceModelUpdateJob);
				}
			}
		}
	}
}
