/*
 * Sets warehouse load flags on the given pipelines. A pipeline with at least one key gets
 * incremental load and uniqueness enforcement turned on; a pipeline with no keys gets incremental
 * load turned off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class SetupWarehouseIncrementalJob : Job, ISetupWarehouseIncrementalJob
	{
		readonly IReadOnlyList<IPipeline> pipelines;

		public SetupWarehouseIncrementalJob(IReadOnlyList<IPipeline> pipelines)
		{
			this.pipelines = pipelines;
		}

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			pipelines.ForEach(ConfigureIncrementalLoadSettings);
		}

		static void ConfigureIncrementalLoadSettings(IPipeline pipeline)
		{
			var performWarehouseIncrementalLoad =
				new PerformWarehouseIncrementalLoad(pipeline.Keys.Any());
			pipeline.PerformWarehouseIncrementalLoad = performWarehouseIncrementalLoad;

			// Uniqueness is only ever switched on here. For example, two keys give true and set
			// it, while zero keys give false and leave the existing EnforceUniqueness value
			// unchanged.
			if (performWarehouseIncrementalLoad)
			{
				pipeline.EnforceUniqueness = new EnforceUniqueness(true);
			}
		}
	}
}
