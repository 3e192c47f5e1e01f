/*
 * Bundles validation against the warehouse usage rule set with the pipeline loader profiling job
 * into one aggregate job. Its error behaviour is Continue.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
    internal class ValidatingProfilePipelineLoadersJob : AggregateJob, IValidatingProfilePipelineLoadersJob
    {
        public ValidatingProfilePipelineLoadersJob
        (
            IValidationJob<IWarehouseUsageRuleSet> validationJob,
            IProfilePipelineLoadersJob profilePipelineLoadersJob
        )
        {
            ProfilePipelineLoadersJob = profilePipelineLoadersJob;
            ValidationJob = validationJob;
        }

        public IProfilePipelineLoadersJob ProfilePipelineLoadersJob { get; }

        /// <summary>
        /// The order here is the order the aggregate receives its children: validation first, then
        /// profiling.
        /// </summary>
        protected override IEnumerable<ObmeDor.Core.Jobs.IJob> Children
        {
            get
            {
                yield return ValidationJob;
                yield return ProfilePipelineLoadersJob;
            }
        }

        public IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;
    }
}
