using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObmeDor.SqlGraph;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// The SQL queries a cube's tables (data source view tables, tabular partitions) read the warehouse with: a whole
    /// table with its calculated columns, and a query narrowed to the rows loaded after the cube's last processing
    /// (incremental processing).
    /// </summary>
    public static class TableQueryGenerator
    {
        private const string CreatedTimeColumnName = "Pelvazo_CreatedTime";

        public static string GenerateTableQuery(NamedTableId tableId, IReadOnlyList<(string Name, string Expression)> calculatedColumns)
        {
            var columns = new[] { "*" }.Concat(calculatedColumns.Select(c => c.Expression + " AS " + QuoteName(c.Name)));
            return "SELECT " + string.Join(", ", columns) + " FROM " + QuoteName(tableId.Schema) + "." + QuoteName(tableId.Table);
        }

        /// <summary>Only the rows created after the timestamp.</summary>
        public static string RestrictQueryByCreatedTime(string query, DateTime timestamp) =>
            RestrictQueryByRevisionTime(query, timestamp, CreatedTimeColumnName);

        /// <summary>Only the rows whose column (a revision start or created time) is after the timestamp.</summary>
        public static string RestrictQueryByRevisionTime(string query, DateTime timestamp, string columnName) =>
            "SELECT * FROM (" + query + ") AS " + QuoteName("Source") + " WHERE " + QuoteName(columnName)
            + " > CONVERT(datetime2, '" + timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "', 126)";

        private static string QuoteName(string name) => "[" + name.Replace("]", "]]") + "]";
    }
}
