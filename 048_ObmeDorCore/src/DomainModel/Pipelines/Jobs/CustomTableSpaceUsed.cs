/*
 * Pairs a named table's id with the warehouse space it uses.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public record CustomTableSpaceUsed(NamedTableId TableId, WarehouseSpaceUsed SpaceUsed);
}
