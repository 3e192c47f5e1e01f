/*
 * Holds a required pair made of a table name and a column name.
 */
namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03
{
    public class FromV2017P1R02TableAndColumn
    {
        public required string Table { get; set; }
        public required string Column { get; set; }
    }
}
