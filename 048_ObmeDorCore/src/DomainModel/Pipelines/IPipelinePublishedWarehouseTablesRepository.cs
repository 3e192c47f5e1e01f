/*
 * Stores published warehouse table ids keyed by a pipeline Guid. RetrieveAllTableIds returns a
 * list of named table ids for each pipeline, so one pipeline can map to several.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelinePublishedWarehouseTablesRepository
	{
		NamedTableId RetrievePublishedWarehouseTableId(Guid pipelineId, CancellationToken cancellationToken);

		void SetPublishedWarehouseTableId(Guid pipelineId, ITableId tableId);

		IDictionary<Guid, IReadOnlyList<NamedTableId>> RetrieveAllTableIds(CancellationToken cancellationToken);

		void ClearWarehouseTableId(Guid pipelineId);
	}
}
