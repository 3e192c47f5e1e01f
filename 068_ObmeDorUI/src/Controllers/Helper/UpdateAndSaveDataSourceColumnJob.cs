/*
 * Runs a column refresh-and-update job and then a save-pipelines job as one aggregate job.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.ModelUpdating.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Controllers.Helper
{
	public class UpdateAndSaveDataSourceColumnJob : AggregateJob
	{
		private readonly ISavePipelinesJob _savePipelinesJob;
		private readonly IRefreshAndUpdateDataSourceColumnsJob _refreshAndUpdateDataSourceColumnsJob;

		public UpdateAndSaveDataSourceColumnJob(ISavePipelinesJob savePipelinesJob, IRefreshAndUpdateDataSourceColumnsJob refreshAndUpdateDataSourceColumnsJob)
		{
			_savePipelinesJob = savePipelinesJob;
			_refreshAndUpdateDataSourceColumnsJob = refreshAndUpdateDataSourceColumnsJob;
		}

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

		protected override IEnumerable<IJob> Children
		{
			get
			{
				// Refresh is yielded before save. UpdateAndSaveDataSourceColumnJobFactory builds
				// the save job from this same refresh job.
				yield return _refreshAndUpdateDataSourceColumnsJob;
				yield return _savePipelinesJob;
			}
		}
	}
}
