/*
 * Asynchronously detects relationships from data-detection candidates, logging through the
 * supplied logger. IRelationshipDetectorFactory builds it with the model, warehouse context,
 * previewer and options already bound, so a call passes only candidates, a logger and a token.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using System.Threading.Tasks;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;
using Serilog;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IDataRelationshipDetector
	{
		Task<IEnumerable<IDetectedRelationship>> DetectRelationships(IReadOnlyList<DataRelationshipDetectionCandidate> candidates, ILogger logger, CancellationToken cancellationToken);

	}
}
