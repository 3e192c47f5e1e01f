namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// One column pair of a warehouse relationship: the foreign key column and the primary key column it references.
    /// </summary>
    public record WarehouseRelationshipMapping(string FromColumn, string ToColumn);
}
