/*
 * Reads table schema facts from SQL Server's catalog views for a batch of tables, with one query
 * per kind of fact. Each reader hands QueryTables a query containing a {0} placeholder.
 * QueryTables fills it with a VALUES list of parameter pairs, runs it, groups the rows by their
 * leading schema and table name, and maps the groups back to the requested ids. The readers then
 * build columns, primary keys, unique constraints or the columnstore set from those rows by column
 * position, so each SELECT list and the indexes its lambdas use must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Collections;
using Pelvazo.Text;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// What GetWarehouseTableSchemas reads from the catalog for a set of tables, each keyed by the requested id
    /// (a table the database lacks has no entry): the columns in order with their types, nullability and
    /// collation; the primary key's columns in key order; the unique constraints; the tables stored as a
    /// clustered columnstore. The table names go in as parameters.
    /// </summary>
    public abstract partial class MsSqlServerWarehouseCommandExecutorBase
    {
        private IReadOnlyDictionary<ITableId, List<WarehouseDatabaseColumn>> GetTableColumns(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken)
        {
            // Row layout: 0 schema, 1 table, 2 column, 3 user type, 4 system type, 5 length, 6
            // nullable, 7 collation, 8 part of primary key. The length is COLUMNPROPERTY's
            // charmaxlen, falling back to max_length when that is null. The EXISTS test is cast to
            // bit so that r[8] reads as bool.
            return QueryTables(tableIds, @"
SELECT sc.name, t.name, c.name, TYPE_NAME(c.user_type_id), TYPE_NAME(c.system_type_id),
  ISNULL(COLUMNPROPERTY(c.object_id, c.name, 'charmaxlen'), c.max_length), c.is_nullable, c.collation_name,
  CAST(CASE WHEN EXISTS (SELECT 1 FROM sys.indexes ix
    JOIN sys.index_columns ic ON ic.object_id = ix.object_id AND ic.index_id = ix.index_id
    WHERE ix.object_id = c.object_id AND ix.is_primary_key = 1 AND ic.column_id = c.column_id) THEN 1 ELSE 0 END AS bit)
FROM sys.columns c
JOIN sys.tables t ON t.object_id = c.object_id
JOIN sys.schemas sc ON sc.schema_id = t.schema_id
JOIN {0} ON sc.name = i.schemaName AND t.name = i.tableName
ORDER BY sc.name, t.name, c.column_id", cancellationToken)
                .ToDictionary(g => g.Key, g => g.Value.Select(r => new WarehouseDatabaseColumn((string)r[2],
                        GetDataType((string)r[3], (string)r[4], Convert.ToInt32(r[5])), (bool)r[8], (bool)r[6],
                        r[7] is string collation ? _collationParser.Parse(collation) : null))
                    .ToList());
        }

        private IReadOnlyDictionary<ITableId, WarehouseTablePrimaryKeyConstraint> GetTablePrimaryKeyIndexes(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken)
        {
            // Rows arrive one per key column in key_ordinal order, so the list keeps the key's
            // column order. Clustering is read from the first row's ix.type, where 1 in
            // sys.indexes means a clustered index.
            return QueryTables(tableIds, IndexColumnsQuery("ix.is_primary_key = 1"), cancellationToken)
                .ToDictionary(g => g.Key, g => new WarehouseTablePrimaryKeyConstraint(
                    g.Value.Select(r => new DatabaseIndexColumn((string)r[3])).ToList(), Convert.ToInt32(g.Value[0][4]) == 1));
        }

        private IReadOnlyDictionary<ITableId, WarehouseTableUniqueConstraint[]> GetTableUniqueConstraints(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken)
        {
            // Rows are grouped by index name r[2], so a table with two unique constraints yields
            // two entries, each keeping its columns in key_ordinal order.
            return QueryTables(tableIds, IndexColumnsQuery("ix.is_unique_constraint = 1"), cancellationToken)
                .ToDictionary(g => g.Key, g => g.Value.GroupBy(r => (string)r[2])
                    .Select(c => new WarehouseTableUniqueConstraint(c.Select(r => (string)r[3]).ToList(), Convert.ToInt32(c.First()[4]) == 1))
                    .ToArray());
        }

        private ISet<ITableId> GetColumnStoreTables(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken)
        {
            // Only the keys are used: a table is included when it has an index with sys.indexes
            // type 5, the clustered columnstore.
            return new HashSet<ITableId>(QueryTables(tableIds, @"
SELECT sc.name, t.name
FROM sys.indexes ix
JOIN sys.tables t ON t.object_id = ix.object_id
JOIN sys.schemas sc ON sc.schema_id = t.schema_id
JOIN {0} ON sc.name = i.schemaName AND t.name = i.tableName
WHERE ix.type = 5", cancellationToken).Keys);
        }

        /// <summary>
        /// The condition is spliced into the SQL text as it stands, unlike the table names, which
        /// go in as parameters. Callers pass fixed conditions only.
        /// </summary>
        private static string IndexColumnsQuery(string condition) => @"
SELECT sc.name, t.name, ix.name, c.name, ix.type
FROM sys.indexes ix
JOIN sys.index_columns ic ON ic.object_id = ix.object_id AND ic.index_id = ix.index_id
JOIN sys.columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id
JOIN sys.tables t ON t.object_id = ix.object_id
JOIN sys.schemas sc ON sc.schema_id = t.schema_id
JOIN {0} ON sc.name = i.schemaName AND t.name = i.tableName
WHERE " + condition + @"
ORDER BY sc.name, t.name, ix.name, ic.key_ordinal";

        /// <summary>
        /// Runs a catalog query whose {0} is joined as i(schemaName, tableName) to the requested tables' names, and
        /// gives each requested id the rows of its table (rows start with the schema and table name).
        /// </summary>
        private IReadOnlyDictionary<ITableId, IReadOnlyList<IDataRow>> QueryTables(IReadOnlyCollection<ITableId> tableIds, string query, CancellationToken cancellationToken)
        {
            // Returns at once for an empty request, because a VALUES list with no rows is not
            // valid SQL.
            if (tableIds.None())
                return new Dictionary<ITableId, IReadOnlyList<IDataRow>>();
            // Distinct means that two ids resolving to the same schema and table add one parameter
            // pair, not two.
            var names = tableIds.Select(id => SchemaInfo.Resolve(id)).Distinct().ToList();
            // Each name gets the parameters s and t suffixed with its position, so two tables give
            // @s0, @t0, @s1 and @t1.
            var parameters = names.SelectMany((n, i) => new[] { new SqlParameter("s" + i, n.Schema), new SqlParameter("t" + i, n.Table) }).ToArray();
            // For those two tables, {0} becomes (VALUES (@s0, @t0), (@s1, @t1)) AS i(schemaName,
            // tableName).
            var values = "(VALUES " + names.Select((_, i) => $"(@s{i}, @t{i})").Join(", ") + ") AS i(schemaName, tableName)";
            // Rows are grouped by a NamedTableId built from columns 0 and 1, which is why every
            // query must select the schema and table name first.
            var rows = DatabaseExecutor.ExecuteTableQuery(string.Format(query, values), Log.Logger, cancellationToken, parameters).Rows
                .GroupBy(r => new NamedTableId((string)r[0], (string)r[1]))
                .ToDictionary(g => g.Key, g => (IReadOnlyList<IDataRow>)g.ToList());
            // A requested id whose table returned no rows is left out rather than given an empty
            // list. Different ids that resolve to the same table share one row list.
            return tableIds.Where(id => rows.ContainsKey(SchemaInfo.Resolve(id)))
                .ToDictionary(id => id, id => rows[SchemaInfo.Resolve(id)]);
        }
    }
}
