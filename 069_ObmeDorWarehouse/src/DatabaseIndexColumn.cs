// Written from its caller (WarehouseTablePrimaryKeyConstraint): one column of a database index.
namespace ObmeDor.Warehouse
{
    public record DatabaseIndexColumn(string ColumnName);
}
