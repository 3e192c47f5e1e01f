/*
 * Renders the FROM clause for one warehouse table, with schema and table name each passed through
 * FormatIdentifier and joined with a dot.
 */
using static ObmeDor.Warehouse.SqlQueryLowLevelBuildingBlockHelper;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse;

namespace ObmeDor.UI.OData.MsSql
{
    internal class FromClause
    {
        public FromClause(TableId table)
        {
            _table = table;
        }

        public override string ToString()
        {
            return "FROM " + FormatIdentifier(_table.Schema) + "." + FormatIdentifier(_table.TableName);
        }

        private TableId _table;
    }
}
