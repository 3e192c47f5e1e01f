using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Provides table detail for warehouse tables by examining the underlying
    /// SQL Server warehouse tables. 
    /// </summary>
    /// <remarks>
    /// Only primary keys and unique constraints are handled.
    /// So we are doing is a "best effort" in terms of synchronising a table. Anything requiring
    /// removal of any other constraint (to either modify or delete the column) is liable to fail.
    /// The error will need to be handled by the operator.
    /// </remarks>
    public class WarehouseTableService : IWarehouseTableService
    {
        public WarehouseTableService(
            IDatabaseQueryExecutor queryExecutor,
            IQuerySqlGenerator sqlGenerator,
            SqlCommonModifySqlGenerator modifySqlGenerator,
            INamedTableIdResolver namedTableIdResolver,
            IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator)
        {
            this.queryExecutor = queryExecutor;
            this.sqlGenerator = sqlGenerator;
            this.modifySqlGenerator = modifySqlGenerator;
            this.namedTableIdResolver = namedTableIdResolver;
            this.dataTypeNameGenerator = dataTypeNameGenerator;
        }

        /// <summary>
        /// Creates the given table in the warehouse.
        /// </summary>
        public void CreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            var sql = modifySqlGenerator.GenerateCreateTableSql(tableName, tableSchema);
            queryExecutor.ExecuteNonQuery(sql, logger, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Alters the given tableName so that it has the desired table schema.
        /// </summary>
        public void AlterTable(ITableId tableId, WarehouseTableSchema tableSchema, WarehouseTableSchema existingSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // Unique constraints are dropped and re-added only when the constraint sets differ;
            // otherwise existing unique constraints are left untouched.
            var constraintsModified = !TableSchemaComparer.ConstraintsMatch(existingSchema, tableSchema);
            var existingClustering = existingSchema.PrimaryKeyIsClustered;
            var newClustering = tableSchema.PrimaryKeyIsClustered;
            var hasNewPrimaryKeyColumns = tableSchema.KeyColumns().Any();
            // Only columns present in both schemas are compared here, so added or removed key
            // columns do not show up in this list; removed key columns are caught separately
            // below.
            var modifiedKeyStatusColumns = GetModifiedKeyStatusColumns(existingSchema.Columns, tableSchema.Columns).ToArray();
            var addedColumns = TableSchemaComparer.GetAddedColumns(existingSchema, tableSchema).ToArray();
            var alteredColumns = GetModifiedColumns(existingSchema.Columns, tableSchema.Columns).ToArray();
            var removedColumns = TableSchemaComparer.GetRemovedColumns(existingSchema, tableSchema).ToArray();

            // If we're changing key status, removing a key column or changing the clustering,
            // we'll need to remove the primary key.
            var primaryKeyNeedsDropping = modifiedKeyStatusColumns.Any() || removedColumns.Any(c => c.IsKey) || (existingClustering != newClustering);
            // Statements are collected first and run in one batch at the end, so their order in
            // this list is the order the server runs them in.
            var statementsToExecute = new List<string>();

            if (primaryKeyNeedsDropping)
            {
                // The drop statements come from querying the table now, so the lookup runs before
                // any statement in this batch has executed.
                statementsToExecute.AddRange(DropPrimaryKey(tableId, logger, cancellationToken));
            }

            if (constraintsModified)
            {
                // Unique constraints are dropped before columns are altered, because a column
                // inside a constraint usually cannot be altered while the constraint exists.
                statementsToExecute.AddRange(DropUniqueConstraints(tableId, logger, cancellationToken));
            }

            statementsToExecute.AddRange(AddColumns(tableId, addedColumns));
            statementsToExecute.AddRange(AlterColumns(tableId, alteredColumns));

            // If we have a new primary key we'll need to add it now - any removed columns will be cascaded when we drop them later.
            if (primaryKeyNeedsDropping && hasNewPrimaryKeyColumns)
            {
                // The key is re-added after the column changes so that it is built on the final
                // column definitions. With no key columns in the new schema, the table is left
                // without a primary key.
                statementsToExecute.Add(AddPrimaryKey(tableId, tableSchema.KeyColumns(), tableSchema.PrimaryKeyIsClustered));
            }

            if (constraintsModified)
            {
                // The constraints are added back from the new schema, after the columns they
                // reference have been added or altered.
                statementsToExecute.AddRange(AddUniqueConstraints(tableId, tableSchema.Constraints));
            }

            if (removedColumns.Any())
            {
                // Columns are dropped last, after the primary key and unique constraints have been
                // rebuilt without them.
                statementsToExecute.AddRange(DropColumns(tableId, logger, removedColumns, cancellationToken));
            }

            // When the schemas already match, nothing is sent to the server.
            if (statementsToExecute.Any())
            {
                queryExecutor.ExecuteNonQuery(statementsToExecute.Select(q => SqlQueryBuilder.Create(q).Build()).ToArray(), logger, cancellationToken);
            }
        }

        /// <summary>
        /// Drops the given table from the warehouse.
        /// </summary>
        public void DropTable(ITableId table, System.Threading.CancellationToken cancellationToken)
        {
            var sql = "DROP TABLE " + sqlGenerator.GenerateSql(table);
            queryExecutor.ExecuteNonQuery(sql, Log.Logger, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Checks whether the given table exists in the warehouse.
        /// </summary>
        public bool TableExists(ITableId table, System.Threading.CancellationToken cancellationToken)
        {
            var namedTableId = namedTableIdResolver.Resolve(table);
            // TABLE_TYPE is restricted to base tables, so a view with the same schema and name
            // does not count as existing.
            const string sql = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = @schema and TABLE_NAME = @table and TABLE_TYPE = 'BASE TABLE'";
            return queryExecutor.ExecuteExists(sql, Log.Logger, cancellationToken, new SqlParameter("schema", namedTableId.Schema), new SqlParameter("table", namedTableId.Table));
        }

        private IEnumerable<string> AddUniqueConstraints(ITableId tableId, IReadOnlyList<WarehouseTableUniqueConstraint> constraints)
        {
            foreach (var constraint in constraints)
            {
                yield return AddUniqueConstraint(tableId, constraint);
            }
        }

        private string AddUniqueConstraint(ITableId tableId, WarehouseTableUniqueConstraint constraint)
        {
            var clusteredClause = constraint.Clustered ? "CLUSTERED" : "NONCLUSTERED";
            // The constraint is added without a name, so the server generates one. That is why
            // dropping relies on looking names up in sys.key_constraints.
            return $"ALTER TABLE {sqlGenerator.GenerateSql(tableId)} ADD UNIQUE {clusteredClause} ({constraint.Columns.Select(sqlGenerator.GenerateSql).Join(",")})";
        }

        private IEnumerable<string> DropUniqueConstraints(ITableId tableId, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            const string getUqConstraintsSql =
                "select name from sys.key_constraints where parent_object_id = OBJECT_ID(@tableId) and type = 'UQ'";
            // OBJECT_ID receives the quoted two-part name, for example [dbo].[Sales], so names
            // with special characters still resolve.
            var constraintsToDrop = queryExecutor.ExecuteTableQuery(getUqConstraintsSql, logger, cancellationToken, new SqlParameter("tableId", sqlGenerator.GenerateSql(tableId))).Rows.Select(r => (string)r[0]).ToArray();
            foreach (var constraint in constraintsToDrop)
            {
                // This is a lazy iterator: the lookup query runs only when the sequence is
                // enumerated, which the caller does right away through AddRange.
                yield return DropConstraint(constraint, tableId);
            }
        }

        private string DropConstraint(string constraintName, ITableId owningTableId)
        {
            return $"ALTER TABLE {sqlGenerator.GenerateSql(owningTableId)} DROP CONSTRAINT {sqlGenerator.GenerateSql(constraintName)}";
        }

        /// <summary>
        /// Drops the given columns from the given table - also removing associated indexes.
        /// </summary>
        private IEnumerable<string> DropColumns(ITableId tableId, ILogger logger, IReadOnlyList<WarehouseTableColumn> removedColumns, System.Threading.CancellationToken cancellationToken)
        {
            // Non-primary indexes on the columns must be dropped first, because the server refuses
            // to drop a column that an index still references.
            var associatedIndexesToDrop = GetNonPrimaryIndexesAssociatedWithColumns(tableId, removedColumns, logger, cancellationToken);
            foreach (var indexToDrop in associatedIndexesToDrop)
            {
                yield return $"DROP INDEX {sqlGenerator.GenerateSql(indexToDrop)} ON {sqlGenerator.GenerateSql(tableId)}";
            }

            var tableSql = sqlGenerator.GenerateSql(tableId);
            var columnsSql = removedColumns.Select(c => sqlGenerator.GenerateSql(c.Name)).Join(", ");
            // All removed columns are dropped in a single statement, for example DROP COLUMN [A],
            // [B].
            yield return $"ALTER TABLE {tableSql} DROP COLUMN {columnsSql}";
        }

        private string AddPrimaryKey(ITableId tableName, IReadOnlyList<WarehouseTableColumn> keyColumns, bool isClustered)
        {
            var tableSql = sqlGenerator.GenerateSql(tableName);
            var columnSql = keyColumns.Select(c => c.Name).Select(sqlGenerator.GenerateSql).Join(",");
            return $"ALTER TABLE {tableSql} ADD PRIMARY KEY {(isClustered ? "CLUSTERED" : "NONCLUSTERED")} ({columnSql})";
        }

        private IEnumerable<string> DropPrimaryKey(ITableId tableId, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            const string getPkSql = "select name from sys.key_constraints where parent_object_id = OBJECT_ID(@tableId) and type = 'PK'";
            // A table has at most one primary key, so this yields either zero or one statement.
            var constraintsToDrop = queryExecutor.ExecuteTableQuery(getPkSql, logger, cancellationToken, new SqlParameter("tableId", sqlGenerator.GenerateSql(tableId))).Rows.Select(r => (string)r[0]).ToArray();
            foreach (var constraint in constraintsToDrop)
            {
                yield return DropConstraint(constraint, tableId);
            }
        }

        /// <summary>
        /// Adds the given columns to the given table.
        /// </summary>
        private IEnumerable<string> AddColumns(ITableId tableId, IEnumerable<WarehouseTableColumn> addedColumns)
        {
            foreach (var column in addedColumns)
            {
                yield return $"ALTER TABLE {sqlGenerator.GenerateSql(tableId)} ADD {modifySqlGenerator.GenerateColumnDefinition(column)}";
            }
        }

        /// <summary>
        /// Alters the given columns in the given table.
        /// </summary>
        private IEnumerable<string> AlterColumns(ITableId tableName, IEnumerable<WarehouseTableColumn> modifiedColumns)
        {
            foreach (var column in modifiedColumns)
            {
                yield return $"ALTER TABLE {sqlGenerator.GenerateSql(tableName)} ALTER COLUMN {modifySqlGenerator.GenerateColumnDefinition(column)}";
            }
        }

        /// <summary>
        /// Gets the new set of columns that have had a change in key column status.
        /// DBZAP-4471 - avoid modifying columns when can't detect a change.
        /// </summary>
        private IEnumerable<WarehouseTableColumn> GetModifiedKeyStatusColumns(IEnumerable<WarehouseTableColumn> existingColumns, IEnumerable<WarehouseTableColumn> newColumns)
        {
            // ToDictionary throws if two existing columns share a name, so column names are
            // assumed to be unique.
            var cols = existingColumns.ToDictionary(e => e.Name, e => e);
            var comparer = new WarehouseColumnComparer(dataTypeNameGenerator);
            return newColumns
                .Where(c => cols.ContainsKey(c.Name) && !comparer.IsKeyEquivalentForWarehouse(c, cols[c.Name]));
        }

        /// <summary>
        /// Gets the new set of columns that are different from the current table set of columns.
        /// </summary>
        private IEnumerable<WarehouseTableColumn> GetModifiedColumns(IEnumerable<WarehouseTableColumn> existingColumns, IEnumerable<WarehouseTableColumn> newColumns)
        {
            // Columns that exist only in the new schema are skipped here; AddColumns handles them
            // instead.
            var cols = existingColumns.ToDictionary(e => e.Name, e => e);
            var comparer = new WarehouseColumnComparer(dataTypeNameGenerator);
            return newColumns
                .Where(c => cols.ContainsKey(c.Name) && !comparer.AreEquivalentForSchema(c, cols[c.Name]));
        }

        /// <summary>
        /// Dropping columns in SqlServer requires you to drop all column indices first.
        /// This method finds indices that are associated with the given columns.
        /// </summary>
        /// <remarks>
        /// Indices can be <c>colocated</c> on different tables and thus //could// be associated with columns on a
        /// different table, this method only finds indices which are colocated on the specified tableName.
        /// (see https://docs.microsoft.com/en-gb/sql/relational-databases/sql-server-index-design-guide).
        /// </remarks>
        private IEnumerable<string> GetNonPrimaryIndexesAssociatedWithColumns(ITableId tableId, IReadOnlyList<WarehouseTableColumn> columns, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // Column names are put inline as N'...' literals, with single quotes doubled, for
            // example O'Neil becomes N'O''Neil'.
            var columnNamesWithinClause = columns.Select(c => c.Name.EscapeByDoubling("'").SurroundWith("N'", "'"));
            var namedTableId = namedTableIdResolver.Resolve(tableId);

            var sql = $@"SELECT DISTINCT [IND].name FROM sys.indexes [IND]
INNER JOIN sys.index_columns [IC] ON [IND].object_id = [IC].object_id and [IND].index_id = [IC].index_id
INNER JOIN sys.columns [COL] ON [IC].object_id = [COL].object_id and [IC].column_id = [COL].column_id
WHERE [IND].is_primary_key = 0 
AND [IND].type_desc <> N'CLUSTERED COLUMNSTORE'
AND [IND].is_unique_constraint = 0
AND OBJECT_SCHEMA_NAME([IND].object_id) = @schema 
AND OBJECT_NAME([IND].object_id) = @table 
AND [COL].name in ({columnNamesWithinClause.Join(", ")})";
            return queryExecutor.ExecuteTableQuery(
                sql,
                logger,
                cancellationToken,
                new SqlParameter("schema", namedTableId.Schema),
                new SqlParameter("table", namedTableId.Table)
            ).Rows.Select(r => (string)r[0]).ToArray();
        }

        /// <summary>
        /// Table schema comparer.
        /// </summary>
        private IWarehouseTableSchemaComparer TableSchemaComparer => new WarehouseTableSchemaComparer(new WarehouseColumnComparer(dataTypeNameGenerator));

        private readonly IDatabaseQueryExecutor queryExecutor;
        private readonly IQuerySqlGenerator sqlGenerator;
        private readonly SqlCommonModifySqlGenerator modifySqlGenerator;
        private readonly INamedTableIdResolver namedTableIdResolver;
        private readonly IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator;
    }
}
