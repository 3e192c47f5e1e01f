/*
 * Runs the input-schema refresh of several pipelines as parallel children of one aggregate job.
 * Each supplied refresh job is wrapped in a child definition that has no dependencies and carries
 * the data-source constraints the generator returned for that job's pipeline. The
 * degree-of-parallelism setting is passed on to the base class. Both this job and each child use
 * the Continue error behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
	[Component]
	public class RefreshFromDataSourceLoaderInputSchemaJob : ParallelAggregateJob
	{
		private IDataSourceConstraintGenerator dataSourceConstraintGenerator;

		#region Constructor(s)

		public RefreshFromDataSourceLoaderInputSchemaJob(IReadOnlyList<IValidatingRefreshPipelineInputSchemaJob> refreshPipelineInputSchemaJobs,
			IDataSourceConstraintGenerator dataSourceConstraintGenerator,
			DegreeOfParallelismSetting degreeOfParallelismSetting)
			: base(degreeOfParallelismSetting)
		{
			this.dataSourceConstraintGenerator = dataSourceConstraintGenerator;
			RefreshPipelineInputSchemaJobs = refreshPipelineInputSchemaJobs;
		}

		#endregion

		#region Public properties

		public IReadOnlyList<IValidatingRefreshPipelineInputSchemaJob> RefreshPipelineInputSchemaJobs { get; }

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

		#endregion

		#region ParallelAggregateJob necessities

		protected override IEnumerable<IParallelJobDefinition> Children
		{
			get
			{
				// Constraints for all pipelines are generated in one call and then looked up per
				// pipeline by indexing the result with j.Pipeline. The generator is called again
				// every time this getter runs.
				var dataSourceConstraints = dataSourceConstraintGenerator
					.GetConstraints(RefreshPipelineInputSchemaJobs.Select(j => j.Pipeline));

				// Select is lazy, so the child definitions are built only as the sequence is
				// enumerated. Each child copies its pipeline's constraints into its own list.
				return RefreshPipelineInputSchemaJobs
					.Select(j => new ParallelRefreshPipelineInputSchemaJobDefinition(j, dataSourceConstraints[j.Pipeline].ToList()));
			}
		}

		private class ParallelRefreshPipelineInputSchemaJobDefinition : IParallelJobDefinition
		{
			private IValidatingRefreshPipelineInputSchemaJob refreshPipelineInputSchemaJob;
			private IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints;

			public ParallelRefreshPipelineInputSchemaJobDefinition(IValidatingRefreshPipelineInputSchemaJob refreshPipelineInputSchemaJob, IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints)
			{
				this.refreshPipelineInputSchemaJob = refreshPipelineInputSchemaJob;
				this.dataSourceConstraints = dataSourceConstraints;
			}

			public IJob Job => refreshPipelineInputSchemaJob;
			public IEnumerable<IJob> Dependencies => Array.Empty<IJob>();
			public IEnumerable<IJobConstraint> Constraints => dataSourceConstraints;

			public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
		}

		#endregion
	}
}
