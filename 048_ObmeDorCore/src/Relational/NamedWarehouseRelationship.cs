/*
 * A warehouse relationship between two tables that also carries a name; the other values go to the
 * base record.
 */
namespace ObmeDor.Core.Relational
{
    public record NamedWarehouseRelationship(string Name, SqlGraph.ITableId FromTableId,
            SqlGraph.ITableId ToTableId, IReadOnlyList<WarehouseRelationshipMapping> Mappings)
        : WarehouseRelationship(FromTableId, ToTableId, Mappings);
}
