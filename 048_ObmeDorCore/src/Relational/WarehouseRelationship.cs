namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// A foreign key between two warehouse tables over the mapped columns (from the foreign key table to the primary key table).
    /// </summary>
    public record WarehouseRelationship(SqlGraph.ITableId FromTableId, SqlGraph.ITableId ToTableId,
        IReadOnlyList<WarehouseRelationshipMapping> Mappings);
}
