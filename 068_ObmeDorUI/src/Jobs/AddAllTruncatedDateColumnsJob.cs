/*
 * Adds truncated date columns to a set of loader pipelines as one synchronous job. For each
 * pipeline it hands the pipeline and its first step to the shared updater, one pipeline at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal class AddAllTruncatedDateColumnsJob : Job, IAddAllTruncatedDateColumnsJob
    {
        /// <summary>
        /// Pipelines are visited in list order; an empty list makes the job do nothing.
        /// </summary>
        private readonly IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines;
        private readonly IAddAllTruncatedDateColumnsUpdater addAllTruncatedDateColumnsUpdater;

        public AddAllTruncatedDateColumnsJob(
            IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines, 
            IAddAllTruncatedDateColumnsUpdater addAllTruncatedDateColumnsUpdater)
        {
            this.pipelines = pipelines;
            this.addAllTruncatedDateColumnsUpdater = addAllTruncatedDateColumnsUpdater;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            foreach (var pipeline in pipelines)
            {
                // The first step is taken as the primary step; LINQ First throws
                // InvalidOperationException if a pipeline has no steps.
                var primaryStep = pipeline.Steps.First();
                addAllTruncatedDateColumnsUpdater.AddAllTruncatedDateColumns(pipeline, primaryStep);
            }
        }
    }
}
