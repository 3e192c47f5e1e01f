/*
 * Streams the relationships detected from source candidates as an async sequence, so a consumer
 * can take results as they are produced.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using System.Collections.Generic;
using ObmeDor.DataSource.Schema;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface ISourceRelationshipDetector
	{
		IAsyncEnumerable<IDetectedRelationship> DetectRelationships(IReadOnlyList<SourceRelationshipDetectionCandidate> candidates);
	}
}
