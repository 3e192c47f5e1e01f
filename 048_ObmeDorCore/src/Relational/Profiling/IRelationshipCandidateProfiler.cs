/*
 * Profiles previewed candidates synchronously through a command executor, logging through the
 * supplied logger, and returns ProfiledRelationshipCandidate items, which
 * IRelationshipCandidateScorer takes.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Serilog.Context;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IRelationshipCandidateProfiler
	{
		IReadOnlyList<ProfiledRelationshipCandidate> ProfileCandidates(IEnumerable<PreviewedRelationshipCandidate> candidates, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);
	}
}
