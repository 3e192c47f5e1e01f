/*
 * Combines a validation job and a relationship detection job into one aggregate job. Its children
 * are yielded with validation first, then detection. The generic parameter keeps the concrete
 * detection job type visible through RelationshipDetectionJob.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
    class ValidatingRelationshipDetectionJob<T> : AggregateJob, IValidatingRelationshipDetectionJob<T>
        where T : IRelationshipDetectionJob
    {
        public ValidatingRelationshipDetectionJob(IValidationJob<IWarehouseUsageRuleSet> validationJob, T relationshipDetectionJob)
        {
            ValidationJob = validationJob;
            RelationshipDetectionJob = relationshipDetectionJob;
        }

        public IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }

        public T RelationshipDetectionJob { get; }
        protected override IEnumerable<IJob> Children
        {
            get
            {
                // The order of the yields sets the child order, so validation always comes before
                // detection.
                yield return ValidationJob;
                yield return RelationshipDetectionJob;
            }
        }

        /// <summary>
        /// The aggregate declares Fail as its error behavior.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    }
}
