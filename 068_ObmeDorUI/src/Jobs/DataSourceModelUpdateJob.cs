/*
 * Runs a data source model update followed by a save of the data source and pipelines as one
 * bootstrapping job whose error behavior is Fail. The save job is given at construction. The
 * update job is created by the factory only in CreateChildren, which also sets
 * HasBeenBootstrapped.
 */
using ObmeDor.UI.Controllers.Helper;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NodaTime;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
	public class DataSourceModelUpdateJob<TUpdateJob> : BootstrappingJob where TUpdateJob : IJob
	{
		private readonly IDataSourceModelUpdatingJobFactory<TUpdateJob> dataSourceModelUpdatingJobFactory;

		public DataSourceModelUpdateJob(SaveDataSourceAndPipelinesJob saveDataSourceAndPipelinesJob, IDataSourceModelUpdatingJobFactory<TUpdateJob> dataSourceModelUpdatingJobFactory)
		{
			this.dataSourceModelUpdatingJobFactory = dataSourceModelUpdatingJobFactory;

			SaveJob = saveDataSourceAndPipelinesJob;
		}

		/// <summary>
		/// The update job comes before the save job. UpdateJob is unset until CreateChildren has
		/// run.
		/// </summary>
		protected override IEnumerable<IJob> BootstrappedChildren
		{
			get
			{
				yield return UpdateJob;
				yield return SaveJob;
			}
		}

		protected override void CreateChildren(ILogger logger)
		{
			UpdateJob = dataSourceModelUpdatingJobFactory.CreateJob();
			HasBeenBootstrapped = true;
		}

		/// <summary>
		/// The attribute tells the compiler that UpdateJob is non-null whenever this is true, which
		/// lets the view model read it without a null check.
		/// </summary>
		[MemberNotNullWhen(true, nameof(UpdateJob))]
		public bool HasBeenBootstrapped { get; private set; }

		public TUpdateJob UpdateJob { get; private set; }
		public SaveDataSourceAndPipelinesJob SaveJob { get; }

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
	}
}
