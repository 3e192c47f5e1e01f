/*
 * Resolves a pipeline's cube or reference relationships for reporting. Either overload may return
 * an empty Maybe.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IReportingRelationshipResolver
	{
		Maybe<IResolvedReportingRelationship> Resolve(IPipeline pipeline, ICubeRelationship relationship);

		Maybe<ResolvedReferenceRelationship> Resolve(IPipeline pipeline, IReferenceRelationship relationship);
	}
}
