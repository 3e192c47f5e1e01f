/*
 * Produces relationship candidates from data-detection candidates, taking the existing
 * DataSourceRelationship entries as a second input.
 */
using System.Collections.Generic;
using ObmeDor.Core.DataSources;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IRelationshipCandidateDetector
	{
		IReadOnlyList<RelationshipCandidate> DetectRelationshipCandidates(IReadOnlyList<DataRelationshipDetectionCandidate> pipelines, IReadOnlyList<DataSourceRelationship> dataSourceRelationships);
	}
}
