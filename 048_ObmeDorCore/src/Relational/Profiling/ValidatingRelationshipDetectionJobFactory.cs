/*
 * Creates relationship detection jobs of three kinds, each wrapped with a validation job:
 * data-detected, from source relationships, and date. Every method asks the injected detection job
 * factory for the inner job, built from the caller's candidates provider. It then wraps that job
 * in a ValidatingRelationshipDetectionJob. The validation job and the operation context are fixed
 * at construction and shared by every job created.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.Relational.Profiling
{
    class ValidatingRelationshipDetectionJobFactory : IValidatingRelationshipDetectionJobFactory
    {
        readonly IValidationJob<IWarehouseUsageRuleSet> validationJob;
        readonly IRelationshipDetectionJobFactory relationshipDetectionJobFactory;
        readonly IWarehouseOperationContext warehouseOperationContext;

        public ValidatingRelationshipDetectionJobFactory(IValidationJob<IWarehouseUsageRuleSet> validationJob, 
            IRelationshipDetectionJobFactory relationshipDetectionJobFactory,
            IWarehouseOperationContext warehouseOperationContext)
        {
            this.validationJob = validationJob;
            this.relationshipDetectionJobFactory = relationshipDetectionJobFactory;
            this.warehouseOperationContext = warehouseOperationContext;
        }

        /// <summary>
        /// Only this kind takes options, and it also passes the stored operation context through to
        /// the inner factory.
        /// </summary>
        public IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> CreateDataDetectedJob(
            RelationshipDetectionOptions options,
            ICandidatesProvider<DataRelationshipDetectionCandidate> candidatesProvider)
        {
            return new ValidatingRelationshipDetectionJob<IRelationshipDetectionJob>(validationJob, relationshipDetectionJobFactory.CreateDataDetectedRelationshipsJob(warehouseOperationContext, options, candidatesProvider));
        }

        /// <summary>
        /// Source relationship candidates need neither options nor the operation context.
        /// </summary>
        public IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> CreateSourceJob(ICandidatesProvider<SourceRelationshipDetectionCandidate> candidatesProvider)
        {
            return new ValidatingRelationshipDetectionJob<IRelationshipDetectionJob>(validationJob, relationshipDetectionJobFactory.CreateSourceRelationshipsJob(candidatesProvider));
        }

        /// <summary>
        /// Date candidates come in as an interface type, unlike the two concrete candidate types
        /// above.
        /// </summary>
        public IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> CreateDateJob(ICandidatesProvider<IDateRelationshipDetectionCandidate> candidatesProvider)
        {
            return new ValidatingRelationshipDetectionJob<IRelationshipDetectionJob>(validationJob, relationshipDetectionJobFactory.CreateDateRelationshipsJob(candidatesProvider));
        }
    }
}
