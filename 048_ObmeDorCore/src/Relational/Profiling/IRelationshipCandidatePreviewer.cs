/*
 * Asynchronously previews relationship candidates inside a warehouse operation context. The
 * PreviewedRelationshipCandidate items it yields are the input to IRelationshipCandidateProfiler,
 * and IRelationshipDetectorFactory receives a previewer when it builds a data detector, so this
 * step sits between candidate detection and profiling.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Serilog.Context;
using Pelvazo.Collections;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IRelationshipCandidatePreviewer
	{
		Task<IEnumerable<PreviewedRelationshipCandidate>> PreviewCandidates(IReadOnlyList<RelationshipCandidate> candidates, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken);
	}
}
