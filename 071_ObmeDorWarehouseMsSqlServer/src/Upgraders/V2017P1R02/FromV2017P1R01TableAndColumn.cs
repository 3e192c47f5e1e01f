/*
 * Carries a bracketed table name and the unbracketed JSON column to upgrade.
 */
namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

public class FromV2017P1R01TableAndColumn
{
    public required string Table { get; set; }
    public required string Column { get; set; }
}
