/*
 * Finds relationship candidates between the columns of one "from" pipeline and the columns of one
 * "to" pipeline, so comparing many pipelines means one call per from/to pairing.
 */
using NodaTime;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel;
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IPipelinePairRelationshipCandidateDetector
	{
		IEnumerable<RelationshipCandidate> DetectRelationshipCandidates(IPipeline fromPipeline, IEnumerable<IColumn> fromColumns, IPipeline toPipeline, IEnumerable<IColumn> toColumns);
	}
}
