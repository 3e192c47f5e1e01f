/*
 * Asynchronously gathers detected relationships for one pipeline, with logging and cancellation
 * supplied by the caller. The enumerable it returns has the same element type that the importer
 * and comparer in this namespace take.
 */
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Serilog;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IDetectedRelationshipFetcher
	{
		Task<IEnumerable<IDetectedRelationship>> GetRelationships(IPipeline pipeline, ILogger logger, CancellationToken cancellationToken);
	}
}
