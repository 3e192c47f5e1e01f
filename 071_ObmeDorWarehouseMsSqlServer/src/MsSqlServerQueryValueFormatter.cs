/*
 * Prefixes N to the base formatter's string output, marking it a Unicode literal.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerQueryValueFormatter : WarehouseCommonQueryValueFormatter
    {
        protected override string FormatString(string value)
        {
            return "N" + base.FormatString(value);
        }
    }
}
