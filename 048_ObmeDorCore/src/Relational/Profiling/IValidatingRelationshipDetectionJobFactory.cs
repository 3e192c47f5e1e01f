/*
 * Mirrors the three kinds in IRelationshipDetectionJobFactory (data-detected, source and date) but
 * wraps each in validation. Each method returns the same IRelationshipDetectionJob-typed wrapper.
 * The data-detected method takes options and candidates but, unlike its unvalidated counterpart,
 * no warehouse operation context.
 */
using Pelvazo.Primitives;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IValidatingRelationshipDetectionJobFactory
	{
		IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> CreateDataDetectedJob(RelationshipDetectionOptions options, ICandidatesProvider<DataRelationshipDetectionCandidate> candidatesProvider);
		IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> CreateSourceJob(ICandidatesProvider<SourceRelationshipDetectionCandidate> candidatesProvider);
		IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> CreateDateJob(ICandidatesProvider<IDateRelationshipDetectionCandidate> candidatesProvider);
	}
}
