/*
 * Stores three published table ids for each pipeline id, all used by incremental warehouse loads:
 * the incremental load table, the duplicates check table and the incremental keys table. Each Set
 * method takes its own table type, while each Retrieve method returns a NamedTableId.
 * ClearTableIds needs only the pipeline id.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPublishedWarehouseIncrementalTablesRepository
	{
		NamedTableId RetrieveIncrementalLoadTableId(DomainObjectId pipelineId, CancellationToken cancellationToken);

		void SetPublishedIncrementalLoadTableId(DomainObjectId pipelineId, WarehouseIncrementalLoadTempTable tableId);

		NamedTableId RetrieveDuplicatesTableId(DomainObjectId pipelineId, CancellationToken cancellationToken);

		void SetPublishedDuplicatesTableId(DomainObjectId pipelineId, WarehouseCheckDuplicatesTempTableId tableId);

		NamedTableId RetrieveIncrementalKeysTableId(DomainObjectId pipelineId, CancellationToken cancellationToken);

		void SetPublishedIncrementalKeysTableId(DomainObjectId pipelineId, WarehouseIncrementalLoadKeysTable tableId);

		void ClearTableIds(DomainObjectId pipelineId);

		IReadOnlyDictionary<DomainObjectId, IEnumerable<NamedTableId>> RetrieveAllTableIds(CancellationToken cancellationToken);
	}
}
