/*
 * Works on preview staging data. One call records the staging table's last migration time, and the
 * other streams the data as of a given warehouse timestamp, which can be cancelled.
 */
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IPreviewMaterializerOperations
    {
        void UpdateStagingTableLastMigrationTime();

        IStreamDataTable GetData(WarehouseTimeStamp warehouseTimeStamp, CancellationToken cancellationToken);
    }
}
