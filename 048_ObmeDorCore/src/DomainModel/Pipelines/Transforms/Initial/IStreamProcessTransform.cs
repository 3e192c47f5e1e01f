/*
 * Streams a data table through a transform using the given warehouse timestamp and returns the
 * resulting IStreamDataTable.
 */
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IStreamProcessTransform
    {
        IStreamDataTable StreamProcess(IStreamDataTable table, WarehouseTimeStamp timestamp);
    }
}
