namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// Names one warehouse database: its server and database together (both compared ignoring case).
    /// </summary>
    public record WarehouseIdentifier(WarehouseIdentifierPart Server, WarehouseIdentifierPart Database)
    {
        public static WarehouseIdentifier Create(string server, string database)
            => new WarehouseIdentifier(new WarehouseIdentifierPart(server), new WarehouseIdentifierPart(database));
    }
}
