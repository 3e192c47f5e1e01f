/*
 * Runs a dependency cycle check over pipelines and then a schema refresh, as two children in that
 * order. It also acts as an IModifiedPipelinesProvider by passing on the refresh job's modified
 * pipelines. ErrorBehavior is Fail.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class DependencyCycleCheckingRefreshPipelinesSchemasJob : AggregateJob, IModifiedPipelinesProvider
    {
        public DependencyCycleCheckingRefreshPipelinesSchemasJob(DependencyCycleDetectionJob<IPipeline> dependencyCycleDetectionJob, IRefreshPipelinesSchemasJob refreshPipelinesSchemasJob)
        {
            DependencyCycleDetectionJob = dependencyCycleDetectionJob;
            RefreshPipelinesSchemasJob = refreshPipelinesSchemasJob;
        }
        
        public DependencyCycleDetectionJob<IPipeline> DependencyCycleDetectionJob { get; }
        public IRefreshPipelinesSchemasJob RefreshPipelinesSchemasJob { get; }
        
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return DependencyCycleDetectionJob;
                yield return RefreshPipelinesSchemasJob;
            }
        }

        /// <summary>
        /// This reads the refresh job each time it is called, so the result reflects that job's
        /// state when read, not when this job was built.
        /// </summary>
        public IEnumerable<IPipeline> ModifiedPipelines => RefreshPipelinesSchemasJob.ModifiedPipelines;
    }
}
