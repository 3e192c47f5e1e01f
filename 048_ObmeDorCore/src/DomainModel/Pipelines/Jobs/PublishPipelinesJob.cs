/*
 * Groups publish-pipeline jobs into one parallel aggregate job whose own error behavior is Fail.
 * Each job becomes a definition that receives the full job list and one constraint built from the
 * process options.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class PublishPipelinesJob : ParallelAggregateJob
    {
        private ProcessOptions processOptions;

        public PublishPipelinesJob(IReadOnlyList<IPublishPipelineJob> publishPipelineJobs, ProcessOptions processOptions,
            DegreeOfParallelismSetting degreeOfParallelismSetting) : base(degreeOfParallelismSetting)
        {
            this.processOptions = processOptions;
            PublishPipelineJobs = publishPipelineJobs;
        }


        public IReadOnlyList<IPublishPipelineJob> PublishPipelineJobs { get; private set; }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        protected override IEnumerable<IParallelJobDefinition> Children
        {
            get
            {
                // Because Children is an iterator, this constraint is created when enumeration
                // starts, once per enumeration, and every definition yielded in that pass shares
                // it.
                IJobConstraint publishOperationsConstraint = new MaterializeResultJobConstraint(processOptions);
                foreach (var parallelJobDefinition in PublishPipelineJobs.Select(j => new ParallelPublishPipelineJobDefinition(j, PublishPipelineJobs, publishOperationsConstraint)))
                {
                    yield return parallelJobDefinition;
                }
            }
        }
    }
}
