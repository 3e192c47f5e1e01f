namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// A foreign key constraint found in the warehouse: its name and the two tables it joins.
    /// </summary>
    public record WarehouseRelationshipSpecifier(string ConstraintName, SqlGraph.ITableId FromTableId, SqlGraph.ITableId ToTableId);
}
