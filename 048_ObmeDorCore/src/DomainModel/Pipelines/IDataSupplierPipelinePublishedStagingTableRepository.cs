/*
 * Keeps track of a pipeline's published table and its staging table. Reads take a cancellation
 * token, and the staging last-modified time comes back as a Maybe that can be empty.
 * SetPublishedTableId stores the published table id, and the remaining calls stamp the staging
 * migration time, mark its outcome as successful or with warnings, or clear that information.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDataSupplierPipelinePublishedStagingTableRepository
{
    NamedTableId RetrievePublishedTableId(CancellationToken cancellationToken);

    void SetPublishedTableId(ITableId tableId);

    Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(CancellationToken cancellationToken);

    void UpdateStagingTableLastMigrationTime();

    void ClearStagingTableLastMigrationInfo();
    void MarkStagingAsMigratedWithWarnings();
    void MarkStagingAsMigratedSuccessfully();
}
