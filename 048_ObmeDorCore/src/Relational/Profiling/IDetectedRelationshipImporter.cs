/*
 * Turns detected relationships into relationship states for a pipeline, returned as a read-only
 * list; its input is the type that the fetcher and the data detector produce.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using System.Collections.Generic;
using Serilog;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IDetectedRelationshipImporter
	{
		IReadOnlyList<IRelationshipState> Import(IPipeline pipeline, IEnumerable<IDetectedRelationship> relationships);
	}
}
