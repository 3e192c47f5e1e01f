/*
 * Creates relationship detection jobs of three kinds, each fed by a candidates provider for its
 * own candidate type. Only the data-detected kind also takes a warehouse operation context and
 * detection options.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IRelationshipDetectionJobFactory
	{
		IRelationshipDetectionJob CreateDataDetectedRelationshipsJob(IWarehouseOperationContext warehouseOperationContext, RelationshipDetectionOptions options, ICandidatesProvider<DataRelationshipDetectionCandidate> candidatesProvider);
		IRelationshipDetectionJob CreateSourceRelationshipsJob(ICandidatesProvider<SourceRelationshipDetectionCandidate> candidatesProvider);
		IRelationshipDetectionJob CreateDateRelationshipsJob(ICandidatesProvider<IDateRelationshipDetectionCandidate> candidatesProvider);
	}
}
