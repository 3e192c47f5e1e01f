namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// A unique constraint of a warehouse table over the named columns, optionally clustered.
    /// </summary>
    public record WarehouseTableUniqueConstraint(IReadOnlyList<string> Columns, bool Clustered) : IWarehouseTableUniqueConstraint;
}
