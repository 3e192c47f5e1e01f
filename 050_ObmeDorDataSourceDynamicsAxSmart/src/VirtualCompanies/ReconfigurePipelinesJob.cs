/*
 * Groups the per-pipeline reconfigure jobs given to it as the children of one aggregate job, in
 * the list's order, and reports Fail as its own error behavior.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    public class ReconfigurePipelinesJob : AggregateJob
    {
        private readonly IReadOnlyList<ReconfigurePipelineJob> reconfigurePipelineJobs;

        public ReconfigurePipelinesJob(IReadOnlyList<ReconfigurePipelineJob> reconfigurePipelineJobs)
        {
            this.reconfigurePipelineJobs = reconfigurePipelineJobs;
        }

        protected override IEnumerable<IJob> Children => reconfigurePipelineJobs;
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    }
}
