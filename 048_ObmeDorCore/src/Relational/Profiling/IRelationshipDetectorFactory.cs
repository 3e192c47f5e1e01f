/*
 * Builds a data relationship detector bound to a model, a warehouse context, a previewer and
 * options, so the detector's own call needs only candidates, a logger and a token.
 */
using NodaTime;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IRelationshipDetectorFactory
	{
		IDataRelationshipDetector CreateDataDetectedRelationshipDetector(IReadOnlyModel model, IWarehouseOperationContext warehouseOperationContext, IRelationshipCandidatePreviewer relationshipCandidatePreviewer, RelationshipDetectionOptions options);
	}
}
