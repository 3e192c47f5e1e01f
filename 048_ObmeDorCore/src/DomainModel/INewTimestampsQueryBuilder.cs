/*
 * Builds SqlGraph select queries from a source view, its warehouse table schema and a new
 * warehouse timestamp. There are two variants from the same inputs: one for a view and one for
 * materializing.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel
{
    public interface INewTimestampsQueryBuilder
    {
        QSelect BuildQueryForViewWithNewTimestamps(ITableId fromView, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp);
        QSelect BuildQueryForMaterializeWithNewTimestamps(ITableId fromView, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp);
    }
}
