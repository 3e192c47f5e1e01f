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

        /// <summary>
        /// Both schema and table name are quoted as identifiers, for example "FROM
        /// [Warehouse].[Sales]".
        /// </summary>
        public override string ToString()
        {
            return "FROM " + _table.Schema.FormatIdentifier() + "." + _table.TableName.FormatIdentifier();
        }

        private TableId _table;
    }
}
