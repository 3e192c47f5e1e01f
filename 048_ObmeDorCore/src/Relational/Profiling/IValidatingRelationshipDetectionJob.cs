/*
 * Pairs a warehouse-usage validation job with a relationship detection job; because T is
 * covariant, a job typed on a more specific detection job can be used as one typed on
 * IRelationshipDetectionJob.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IValidatingRelationshipDetectionJob<out T> : IJob where T : IRelationshipDetectionJob
	{
		IValidationJob<IWarehouseUsageRuleSet> ValidationJob { get; }
		T RelationshipDetectionJob { get; }
	}
}
