/*
 * Describes one publish-pipeline job for a parallel run: it waits for the publish jobs of the
 * pipelines its own pipeline depends on, counts against one shared constraint, and reports
 * Continue.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ParallelPublishPipelineJobDefinition : IParallelJobDefinition
    {
        private IPublishPipelineJob publishPipelineJob;
        private IReadOnlyList<IPublishPipelineJob> allPublishPipelineJobs;
        private IJobConstraint publishPipelinesConstraint;

        public ParallelPublishPipelineJobDefinition(IPublishPipelineJob publishPipelineJob, IReadOnlyList<IPublishPipelineJob> allPublishPipelineJobs, IJobConstraint publishPipelinesConstraint)
        {
            this.publishPipelineJob = publishPipelineJob;
            this.allPublishPipelineJobs = allPublishPipelineJobs;
            this.publishPipelinesConstraint = publishPipelinesConstraint;
        }


        public IJob Job => publishPipelineJob;


        public IEnumerable<IJob> Dependencies
        {
            get
            {
                // The dependency set is built when the property is read, but the Where filter runs
                // later, during enumeration. A dependent pipeline that has no publish job in the
                // list adds no prerequisite.
                HashSet<IPipeline> pipelineDependencies = publishPipelineJob.Pipeline.Dependencies.ToHashSet();
                return this.allPublishPipelineJobs.Where(j => pipelineDependencies.Contains(j.Pipeline));
            }
        }


        public IEnumerable<IJobConstraint> Constraints => [publishPipelinesConstraint];


        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }
}
