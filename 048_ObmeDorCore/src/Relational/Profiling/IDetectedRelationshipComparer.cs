/*
 * Reduces a sequence of detected relationships for one pipeline to a materialized read-only list
 * through FilterExisting.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using System.Collections.Generic;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IDetectedRelationshipComparer
	{
		IReadOnlyList<IDetectedRelationship> FilterExisting(IPipeline pipeline, IEnumerable<IDetectedRelationship> relationships);
	}
}
