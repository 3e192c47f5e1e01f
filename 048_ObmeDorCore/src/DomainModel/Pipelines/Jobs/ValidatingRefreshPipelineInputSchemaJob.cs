/*
 * Validates a pipeline's loader source and then refreshes its input schema, as two children in
 * that order. ErrorBehavior is Fail.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ValidatingRefreshPipelineInputSchemaJob : AggregateJob, IValidatingRefreshPipelineInputSchemaJob
    {
        public ValidatingRefreshPipelineInputSchemaJob(IValidationJob<LoaderSourceRuleSet> validationJob, IRefreshPipelineInputSchemaJob refreshSchemaJob)
        {
            ValidationJob = validationJob;
            RefreshSchemaJob = refreshSchemaJob;
        }
        
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return ValidationJob;
                yield return RefreshSchemaJob;
            }
        }
        
        public IValidationJob<LoaderSourceRuleSet> ValidationJob { get; }
        public IRefreshPipelineInputSchemaJob RefreshSchemaJob { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        /// <summary>
        /// The pipeline comes from the refresh job. The factory builds both children from the same
        /// pipeline, so this is also the one being validated.
        /// </summary>
        public IPipeline Pipeline => RefreshSchemaJob.Pipeline;
    }
}
