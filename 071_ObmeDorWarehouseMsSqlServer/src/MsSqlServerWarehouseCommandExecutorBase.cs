/*
 * Implements the SQL Server side of the warehouse command executor: it reads table, index,
 * row-count, space and dependency metadata from the system catalog views, and it builds and runs
 * T-SQL for schemas, views, indexes, renames, incremental loads, history and change tracking, and
 * database roles and users. Most methods build SQL text through SqlQueryGenerator, then run it
 * through the inherited ExecuteNonQuery and ExecuteTableQuery helpers or through DatabaseExecutor.
 * Names embedded inside N'...' strings that are later passed to EXEC or OBJECT_ID are also escaped
 * with EscapeByDoubling. Work on indexes, history, tables and bulk loading is handed to injected
 * services. Database-level operations such as creating, renaming or dropping the database are left
 * abstract for subclasses. The fields are assigned only in the constructor.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Pelvazo.Attributes;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse.MsSqlServer.Upgraders;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.MsSqlServer
{
    using ObmeDor.Core.Relational;
    using ObmeDor.SqlGraph;
    using ObmeDor.SqlGraph.DataTypes;

    public abstract partial class MsSqlServerWarehouseCommandExecutorBase : WarehouseCommandExecutor
    {
        /// <summary>
        /// Batch size handed to the bulk copier on every BulkCopy call.
        /// </summary>
        private int _bulkCopySize;
        private IMsSqlServerSchemaDataTypeConverter _sqlServerDataTypeConverter;
        private IMsSqlServerQueryDataTypeNameGenerator _queryDataTypeNameGenerator;
        private ICompositeWarehouseUpgrader _upgrader;
        private ISqlServerCollationParser _collationParser;
        private IWarehouseHistoryService _warehouseHistoryService;
        private IWarehouseIndexService _warehouseIndexService;
        private IMsSqlBulkCopier _msSqlBulkCopier;

        /// <summary>
        /// Longest piece of a table property value that SetTableProperty writes into one extended
        /// property; longer values are spread over several numbered properties.
        /// </summary>
        private const int ExtendedPropertyValueMaxLength = 3750;
        /// <summary>
        /// Goes between a property key and its three-digit part number, as in "key|000", and is
        /// also what GetTableProperties matches on when it finds the parts of a key.
        /// </summary>
        private const string ExtendedPropertyPartSeparator = "|";
        /// <summary>
        /// Marks indexes that UpdateIndexes owns. GetIndexName adds it to every desired index name,
        /// and only existing indexes that carry it are ever dropped as no longer needed.
        /// </summary>
        private const string PelvazoIndexPrefix = "Pelvazo_";

        private readonly IWarehouseTableService _warehouseTableService;
        /// <summary>
        /// Used by TryModifyTable to find columns that exist in the new schema but not in the old
        /// one.
        /// </summary>
        private readonly IWarehouseTableSchemaComparer _tableSchemaComparer;

        /// <summary>
        /// Splits the dependencies: the shared ones go to the base executor, and the SQL
        /// Server-specific services are kept in fields for the overrides below.
        /// </summary>
        protected MsSqlServerWarehouseCommandExecutorBase(int bulkCopySize, IWarehouseSchemaInfo schemaInfo, IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator,
            Guid ownerId, IMsSqlServerSchemaDataTypeConverter sqlServerDataTypeConverter, ICompositeWarehouseUpgrader upgrader, ISqlServerCollationParser collationParser,
            IDatabaseQueryExecutor databaseExecutor, IWarehouseTableService warehouseTableService, IWarehouseHistoryService warehouseHistoryService,
            IWarehouseIndexService warehouseIndexService, IMsSqlBulkCopier msSqlBulkCopier, SqlCommonModifySqlGenerator modifySqlGenerator,
            ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.IRestResultTableIdProvider restResultTableIdProvider, WarehouseIdentifier warehouseIdentifier)
            : base(schemaInfo, dataTypeNameGenerator, modifySqlGenerator, new DatabaseColumnWarehouseSchemaBuilder(), databaseExecutor, ownerId,
                warehouseTableService, restResultTableIdProvider, warehouseIdentifier)
        {
            (_bulkCopySize, _queryDataTypeNameGenerator, _sqlServerDataTypeConverter, _upgrader, _collationParser) = (bulkCopySize, dataTypeNameGenerator, sqlServerDataTypeConverter, upgrader, collationParser);
            (_warehouseTableService, _warehouseHistoryService, _warehouseIndexService, _msSqlBulkCopier) = (warehouseTableService, warehouseHistoryService, warehouseIndexService, msSqlBulkCopier);
            // Built from the same data type name generator as AreChangesNonDestructive uses, so
            // both comparisons format column types the same way.
            _tableSchemaComparer = new WarehouseTableSchemaComparer(new WarehouseColumnComparer(dataTypeNameGenerator));
        }

        protected abstract override void DropDatabaseIfRequired();

        protected abstract override void RenameExistingDatabase(string newName);

        protected abstract override bool DatabaseExists(CancellationToken cancellationToken);

        /// <summary>
        /// A null result is read by GetCollation as "no collation known" and is not passed to the
        /// parser.
        /// </summary>
        [CanBeNull]
        protected abstract string GetDatabaseCollation(CancellationToken cancellationToken);

        public abstract override string GetWarehouseInitializationScript(Collation collation);

        protected abstract override void CreateDatabase(Collation collation);

        protected abstract override bool ExtensionsAreDeployed(CancellationToken cancellationToken);

        protected abstract override void CreateExtensionObjects(ILogger logger);

        public abstract override string RetrieveDiagnosticInformation(CancellationToken cancellationToken);

        public abstract override Maybe<SqlUserName> CreateOrUpdateUser(IUser user, CancellationToken cancellationToken);

        /// <summary>
        /// Tells whether the database holds any user table at all (xtype 'U' in sysobjects), not
        /// whether a particular table exists.
        /// </summary>
        protected override bool UserTableExists(CancellationToken cancellationToken)
        {
            string existsString = "SELECT TOP 1 * FROM sysobjects WHERE xtype = N'U'";
            return ExecuteExists(existsString, cancellationToken);
        }

        /// <summary>
        /// A table with no columns found yields a schema with zero columns, not an error, so
        /// callers cannot tell a missing table from an empty schema through this method.
        /// </summary>
        public override WarehouseTableSchema GetWarehouseTableSchema(ITableId tableId, CancellationToken cancellationToken)
        {
            var tableSchema = GetWarehouseTableSchemas(new[] { tableId }, cancellationToken)[tableId];
            return tableSchema.Select(s => s).Or(new WarehouseTableSchema(new WarehouseTableColumn[0]));
        }

        /// <summary>
        /// Runs four catalog lookups for the whole batch of ids and joins their results per table.
        /// Only tables that returned columns get a built schema. Every other requested id is added
        /// afterwards as None, so the result has a key for each requested id.
        /// </summary>
        public override IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> GetWarehouseTableSchemas(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken)
        {
            var columns = GetTableColumns(tableIds, cancellationToken);
            var indexes = GetTablePrimaryKeyIndexes(tableIds, cancellationToken);
            var tableUniqueConstraints = GetTableUniqueConstraints(tableIds, cancellationToken);
            var columnStoreTables = GetColumnStoreTables(tableIds, cancellationToken);
            // Tables with no unique constraints get an empty array instead of null, and the
            // column-store flag comes from whether the table appears in the column-store set.
            var warehouseTableSchemas = columns.Keys.ToDictionary(r => r, r => DatabaseColumnWarehouseSchemaBuilder
                .Build(columns[r], indexes.Get(r), tableUniqueConstraints.Get(r) ?? new WarehouseTableUniqueConstraint[0], columnStoreTables.Contains(r))
                .Maybe());
            foreach (var tableId in tableIds.Where(t => !warehouseTableSchemas.ContainsKey(t)))
            {
                warehouseTableSchemas.Add(tableId, Maybe.None<WarehouseTableSchema>());
            }
            return warehouseTableSchemas;
        }

        /// <summary>
        /// Reads the collation of any database by name through DATABASEPROPERTYEX; the name is sent
        /// as a parameter, not spliced into the SQL.
        /// </summary>
        [CanBeNull]
        protected string GetDatabaseCollation(string databaseName, CancellationToken cancellationToken)
        {
            string databaseCollationQuery = "SELECT DATABASEPROPERTYEX(@databaseName,'Collation');";

            return DatabaseExecutor.ExecuteScalar<string>(databaseCollationQuery, Log.Logger, cancellationToken, new SqlParameter("databaseName", databaseName));
        }

        /// <summary>
        /// The collation text is parsed only when present; a null database collation gives a null
        /// Collation.
        /// </summary>
        public override Collation GetCollation(CancellationToken cancellationToken)
        {
            string databaseCollationAsString = GetDatabaseCollation(cancellationToken);
            return databaseCollationAsString != null ? _collationParser.Parse(databaseCollationAsString) : null;
        }

        /// <summary>
        /// Rebuilds a value stored by SetTableProperty. The parts are sorted by name, and the
        /// zero-padded suffix makes that sort match write order ("key|002" before "key|010"). The
        /// parts are then joined. If no property matches, NullIfEmpty turns the empty sequence into
        /// null, so the method returns null rather than an empty string.
        /// </summary>
        public override string GetTableProperty(ITableId tableId, string key, CancellationToken cancellationToken)
        {
            var tableProperties = GetTableProperties(tableId, key, cancellationToken).OrderBy(p => p.name).NullIfEmpty();
            return tableProperties?.Aggregate(string.Empty, (value, property) => value + property.value);
        }

        /// <summary>
        /// Replaces a table property in one batch. Every existing part of the key is removed with
        /// sp_dropextendedproperty, then the new value is written as parts "key|000", "key|001",
        /// and so on. For example, an 8000-character value becomes parts of 3750, 3750 and 500
        /// characters. The schema and table names travel as SQL parameters; names and values are
        /// embedded as generated string literals.
        /// </summary>
        public override void SetTableProperty(ITableId tableId, string key, string value)
        {
            var tableName = SchemaInfo.Resolve(tableId);
            var schema = new SqlParameter("schema", tableName.Schema);
            var table = new SqlParameter("table", tableName.Table);
            var dropStatements = GetTableProperties(tableId, key, CancellationToken.None)
                .Select(prop => @"
                    EXEC sys.sp_dropextendedproperty
                        @name = " + Quote(prop.name) + @",
                        @level0type = N'SCHEMA',
                        @level0name = @" + schema.ParameterName + @",
                        @level1type = N'TABLE',
                        @level1name = @" + table.ParameterName + @";");
            // Each piece from Split is a sequence of characters, so string.Concat turns it back
            // into a string before it is quoted as the property value.
            var addStatements = value
                .Split(ExtendedPropertyValueMaxLength)
                .Select(v => string.Concat(v))
                .Select((v, i) => @"
                    EXEC sys.sp_addextendedproperty
                        @name = " + Quote(key + ExtendedPropertyPartSeparator + i.ToString().PadLeft(3, '0')) + @",
                        @value = " + Quote(v) + @",
                        @level0type = N'SCHEMA',
                        @level0name = @" + schema.ParameterName + @",
                        @level1type = N'TABLE', 
                        @level1name = @" + table.ParameterName + @";");
            // Drops come before adds in the batch, so a new part with the same name as an old one
            // does not collide with it.
            var query = string.Join(Environment.NewLine, dropStatements.Concat(addStatements));
            DatabaseExecutor.ExecuteNonQuery(query, Log.Logger, null, CancellationToken.None, schema, table);

            // Embeds a value as a max-length string literal built by the query generator, rather
            // than as a parameter.
            string Quote(string v) => SqlQueryGenerator.GenerateSql(new QLiteral(SqlStringDataType.Max, v));
        }

        /// <summary>
        /// Finds the extended properties on the table itself (class 1, minor_id 0 excludes column
        /// properties) whose name is the key exactly, or starts with the key followed by the
        /// separator. The exact-name branch also picks up a property written under the bare key
        /// without a part suffix.
        /// </summary>
        private IEnumerable<(string name, string value)> GetTableProperties(ITableId tableId, string key, CancellationToken cancellationToken)
        {
            var keyParameter = new SqlParameter("key", key);
            // OBJECT_ID takes the generated, bracket-quoted table name as a string parameter, so
            // the lookup resolves the same way the generated DDL does.
            var table = new SqlParameter("table", SqlQueryGenerator.GenerateSql(tableId));
            string selectQuery = $@"
                SELECT name, value
                FROM sys.extended_properties
                WHERE class = 1
                AND   major_id = OBJECT_ID(@{table.ParameterName})
                AND   minor_id = 0
                AND   (name = @{keyParameter.ParameterName} OR LEFT(name, LEN(@{keyParameter.ParameterName}) + {ExtendedPropertyPartSeparator.Length}) = @{keyParameter.ParameterName} + {Quote(ExtendedPropertyPartSeparator)})";
            return DatabaseExecutor
                .ExecuteTableQuery(selectQuery, Log.Logger, cancellationToken, keyParameter, table)
                .Rows
                .Select(r => ((string)r[0], (string)r[1]));

            string Quote(string v) => SqlQueryGenerator.GenerateSql(new QLiteral(SqlStringDataType.Max, v));
        }

        /// <summary>
        /// Builds SqlServerDataType values from the catalog's user type name and its underlying
        /// system type name and lets the converter choose between them. When there is no system
        /// type name, Safe passes no system type to the converter.
        /// </summary>
        private SqlDataType GetDataType(string userDataTypeName, string systemDataTypeName, int length)
        {
            var userType = new SqlServerDataType(userDataTypeName, length);
            var systemType = systemDataTypeName.Safe(name => new SqlServerDataType(name, length));

            return _sqlServerDataTypeConverter.GetDataType(userType, systemType);
        }

        /// <summary>
        /// Single assumes GetTableRowCounts returns exactly one entry for the one id passed in.
        /// </summary>
        public override long? GetTableRowCount(ITableId tableId, CancellationToken cancellationToken)
        {
            return GetTableRowCounts(new[] { tableId }, cancellationToken).Values.Single();
        }

        /// <summary>
        /// Reads row counts for many tables in one query from partition statistics rather than by
        /// counting rows. The early return for an empty input keeps the SQL from getting an empty
        /// VALUES list.
        /// </summary>
        public override IReadOnlyDictionary<ITableId, long?> GetTableRowCounts(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken)
        {
            if (tableIds.None())
            {
                return new Dictionary<ITableId, long?>();
            }
            // Keeps each requested id paired with its resolved name, so results looked up by name
            // can be reported under the id the caller passed.
            var namesByTableId = tableIds.Select(id => (id, name: SchemaInfo.Resolve(id)))
                .ToArray();
            // Duplicate names are sent once; every id that resolves to the same name still
            // receives that name's count below.
            string escapedIds = namesByTableId.Select(r => r.name)
                .Distinct()
                .Select(r => $"({EscapeLiteral(r.Schema)}, {EscapeLiteral(r.Table)})")
                .Join(", ");
            // index_id < 2 limits the sum to the heap (0) or clustered index (1), so the rows of
            // nonclustered indexes are not counted again. The counts are summed across all
            // partitions of the table.
            string selectCommand = $@"SELECT sc.name AS schemaName, o.name AS tableName, SUM(s.row_count) AS row_count
FROM sys.dm_db_partition_stats s
INNER JOIN sys.objects o ON o.object_id = s.object_id
INNER JOIN sys.schemas sc ON sc.schema_id = o.schema_id
INNER JOIN (
  SELECT schemaName, tableName
  FROM (VALUES {escapedIds})
  AS MyTable(schemaName, tableName)
) AS i
ON sc.name = i.schemaName AND o.name = i.tableName
WHERE s.index_id < 2
GROUP BY sc.name, o.name";
            // Reading at READ UNCOMMITTED keeps this metadata query from waiting on locks held by
            // running loads.
            var counts = GetQueryRowsInTransaction(selectCommand, Log.Logger, IsolationLevel.ReadUncommitted, cancellationToken)
                .ToDictionary(r => new NamedTableId((string)r[0], (string)r[1]), r => (long?)r[2]);
            // A table with no matching statistics row is absent from counts, so its id gets the
            // dictionary lookup's missing value instead of throwing.
            return namesByTableId.Select(id =>
                KeyValuePair.Create<ITableId, long?>(id.id, counts.Get(id.name)))
                .ToDictionary();
        }

        /// <summary>
        /// Reports space per user table in kilobytes. Page counts are multiplied by 8 because a SQL
        /// Server page is 8 KB. Data counts in-row, LOB and row-overflow pages of the heap or
        /// clustered index only. The index figure is what remains of the used space. For example,
        /// 100 used pages and 75 data pages give 800 KB used, 600 KB data and 200 KB index.
        /// </summary>
        public override IDictionary<NamedTableId, WarehouseSpaceUsed> GetSpaceUsedByTables(CancellationToken cancellationToken)
        {
            string sql = @"SELECT
  OBJECT_SCHEMA_NAME([object_id]) AS [SchemaName],
  OBJECT_NAME(object_id) as [TableName],
  SUM ([reserved_page_count]) * 8 AS [ReservedKB],
  SUM ([used_page_count]) * 8 AS [UsedKB],
  SUM (
    CASE 
	  WHEN ([index_id] < 2) THEN [in_row_data_page_count] + [lob_used_page_count] + [row_overflow_used_page_count]  
      ELSE 0
    END
  ) * 8 AS [DataKB]
FROM sys.dm_db_partition_stats
WHERE OBJECT_SCHEMA_NAME([object_id]) <> 'sys' AND [reserved_page_count] > 0
GROUP BY [object_id]";
            // Objects in the sys schema and objects with no reserved pages are filtered out by the
            // query, so empty tables do not appear in the result.
            var table = ExecuteTableQuery(sql, Log.Logger, cancellationToken);
            var dictionary = new Dictionary<NamedTableId, WarehouseSpaceUsed>();
            int schemaNameOrdinal = table.Schema.Ordinal("SchemaName");
            int tableNameOrdinal = table.Schema.Ordinal("TableName");
            int reservedKilobytesOrdinal = table.Schema.Ordinal("ReservedKB");
            int usedKilobytesOrdinal = table.Schema.Ordinal("UsedKB");
            int dataKilobytesOrdinal = table.Schema.Ordinal("DataKB");
            foreach (var row in table.Rows)
            {
                var schema = (string)row[schemaNameOrdinal];
                var tableName = (string)row[tableNameOrdinal];
                // SUM over the bigint page-count columns yields bigint, which is why the values
                // unbox straight to long.
                var reservedKilobytes = (long)row[reservedKilobytesOrdinal];
                var usedKilobytes = (long)row[usedKilobytesOrdinal];
                var dataKilobytes = (long)row[dataKilobytesOrdinal];
                // The index size is clamped to 0 when data is not smaller than used, so a negative
                // size is never produced.
                dictionary[new NamedTableId(schema, tableName)] = new WarehouseSpaceUsed(
                    new SizeInKilobytes(reservedKilobytes),
                    new SizeInKilobytes(usedKilobytes),
                    new SizeInKilobytes(dataKilobytes),
                    new SizeInKilobytes(dataKilobytes < usedKilobytes ? usedKilobytes - dataKilobytes : 0));
            }
            return dictionary;
        }

        /// <summary>
        /// Returns the names of every schema in the current database, used to decide which schemas
        /// still need creating.
        /// </summary>
        protected override HashSet<string> GetSchemas(CancellationToken cancellationToken)
        {
            var tables = ExecuteTableQuery("SELECT SCHEMA_NAME FROM INFORMATION_SCHEMA.SCHEMATA", Log.Logger, cancellationToken);
            return tables.Rows.Select(r => (string)r[0]).ToHashSet();
        }

        /// <summary>
        /// MAXDOP is set as a database-scoped configuration, so it applies to every query in this
        /// database. The value is an int, so interpolating it cannot add any other SQL.
        /// </summary>
        public override void ApplyMaxDop(int maxDop, CancellationToken cancellationToken)
        {
            var command = $"ALTER DATABASE SCOPED CONFIGURATION SET MAXDOP = {maxDop}";
            ExecuteNonQuery(command, cancellationToken);
        }

        /// <summary>
        /// Checks each time zone function in turn and stops at the first one missing, so one absent
        /// function makes the whole set count as not deployed.
        /// </summary>
        protected bool AreTimeZoneFunctionsDeployed(CancellationToken cancellationToken)
        {
            var functionNames = GetTimeZoneFunctionDeploymentScripts()
                .Select(s => s.FunctionName);
            foreach (var functionName in functionNames)
            {
                var query = GetFunctionExistsExpression(functionName);
                if (!ExecuteExists(query, cancellationToken))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The type list covers scalar, inline, table-valued and CLR scalar and table-valued
        /// functions, all looked up in the Staging schema.
        /// </summary>
        protected static string GetFunctionExistsExpression(string functionName) => @"SELECT 1 FROM sys.objects WHERE  object_id = OBJECT_ID(N'[Staging].[" + functionName + @"]') AND type in ( N'FN', N'IF', N'TF', N'FS', N'FT' )";

        /// <summary>
        /// The set of schemas the warehouse expects; the base class presumably creates any that
        /// GetSchemas does not report.
        /// </summary>
        protected override IEnumerable<string> Schemas => new[] { "Pelvazo", "Staging", "Preview", "Warehouse", "Supporting", "History", "Snapshots", "Rest", "Forecasts" };

        /// <summary>
        /// Produces one COUNT_BIG over sys.tables for all the ids. A table that does not exist
        /// gives a NULL OBJECT_ID and matches nothing, so the count equals the number of distinct
        /// existing tables. The generated name is escaped by doubling because it sits inside an
        /// N'...' literal.
        /// </summary>
        protected override string CreateTablesExistQuery(IEnumerable<ITableId> tables)
        {
            return $@"SELECT DISTINCT COUNT_BIG(object_id) FROM sys.tables WHERE {tables.Select(id => $"object_id = OBJECT_ID(N'{SqlQueryGenerator.GenerateSql(id).EscapeByDoubling()}')").Join(" OR ")}";
        }

        /// <summary>
        /// Yields the deployment scripts lazily. Each script guards with IF NOT EXISTS and creates
        /// its function through sp_executesql, because CREATE FUNCTION must be the first statement
        /// of a batch and cannot follow the IF inline.
        /// </summary>
        protected static IEnumerable<FunctionDeploymentScript> GetTimeZoneFunctionDeploymentScripts()
        {
            // Dates at or below the CONVERT(DATETIME, -53690) bound are returned unchanged instead
            // of being passed through AT TIME ZONE.
            string timeZoneConversionFunction = @"IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[TimeZoneToTimeZone]') )
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'CREATE FUNCTION [Staging].[TimeZoneToTimeZone](@dt [datetime], @sourceTimeZoneId nvarchar(200), @destinationTimeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN  IIF(@dt <= CONVERT(DATETIME, -53690), @dt, @dt AT TIME ZONE @sourceTimeZoneId AT TIME ZONE @destinationTimeZoneId)
        END';
        EXEC sp_executesql @sql;
END";
            yield return new FunctionDeploymentScript(ScriptNames.TimeZoneToTimeZone, timeZoneConversionFunction);

            // Same guard and bound as the function above, but the source zone is fixed to 'UTC'.
            // It is written as ''UTC'' because it sits inside the quoted @sql string.
            string utcConversionFunction = @"IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[UtcToTimeZone]') )
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'CREATE FUNCTION [Staging].[UtcToTimeZone](@dt [datetime], @timeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN IIF(@dt <= CONVERT(DATETIME, -53690), @dt, @dt AT TIME ZONE ''UTC'' AT TIME ZONE @timeZoneId)
        END';
        EXEC sp_executesql @sql;
END";
            yield return new FunctionDeploymentScript(ScriptNames.UtcToTimeZone, utcConversionFunction);
        }

        /// <summary>
        /// CREATE SCHEMA must be alone in its batch, so it runs through EXEC inside the existence
        /// check. The schema name is escaped by doubling before it is embedded in the N'...'
        /// strings.
        /// </summary>
        protected override string CreateSchemaQuery(string schema)
        {
            return $@"IF NOT EXISTS 
(SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = N'{schema.EscapeByDoubling()}')
EXEC(N'CREATE SCHEMA {SqlQueryGenerator.GenerateSql(schema.EscapeByDoubling())}')";
        }

        /// <summary>
        /// Drops a schema and everything in it, in an order that keeps dependencies from blocking
        /// each drop. The SQL returns at once if the schema does not exist. It collects DROP
        /// statements in a table variable in three passes: foreign keys in other schemas that point
        /// at this schema's tables; default, check and foreign key constraints on its own tables;
        /// then primary keys, functions, procedures and aggregates, triggers, views and tables, in
        /// that rank order. A cursor then runs the statements in insertion order before the schema
        /// is dropped.
        /// </summary>
        protected override string DropSchemaQuery(string schema)
        {
            return @"BEGIN   
declare @SchemaName nvarchar(4000)
set @SchemaName = N'" + schema.EscapeByDoubling() + @"'

declare @SQL nvarchar(4000)
declare @msg nvarchar(500)

declare @dropcode TABLE (ID int identity(1,1), SQLstatement nvarchar(1000))

IF SCHEMA_NAME(schema_id('' + @SchemaName+'')) IS NULL RETURN

-- removes all the foreign keys that reference a PK in the target schema
SELECT @SQL =
    N'select '' ALTER TABLE ''+QUOTENAME(SCHEMA_NAME(fk.schema_id))+''.''+QUOTENAME(OBJECT_NAME(fk.parent_object_id))+'' DROP CONSTRAINT ''+ QUOTENAME(fk.[Name])
    FROM sys.foreign_keys fk
    join sys.tables t on t.object_id = fk.referenced_object_id
    where t.schema_id = schema_id(N''' + @SchemaName+''') and fk.schema_id <> t.schema_id
    order by fk.name desc'

PRINT (@SQL)
INSERT INTO @dropcode EXEC (@SQL)
 
-- drop all default constraints, check constraints and Foreign Keys
SELECT @SQL =
    N'SELECT '' ALTER TABLE ''+QUOTENAME(schema_name(t.schema_id))+''.''+QUOTENAME(OBJECT_NAME(fk.parent_object_id))+'' DROP CONSTRAINT ''+ QUOTENAME(fk.[Name])
    FROM sys.objects fk
    join sys.tables t on t.object_id = fk.parent_object_id
    where t.schema_id = schema_id(N''' + @SchemaName+''') and fk.type IN (''D'', ''C'', ''F'')'

PRINT (@SQL)
INSERT INTO @dropcode EXEC (@SQL)
 
-- drop all other objects in order   
SELECT @SQL =  
    N'SELECT
    CASE WHEN SO.type=''PK'' THEN '' ALTER TABLE ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+QUOTENAME(OBJECT_NAME(SO.parent_object_id))+'' DROP CONSTRAINT ''+ QUOTENAME(SO.[Name])
    WHEN SO.type=''U'' THEN '' DROP TABLE ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+ QUOTENAME(SO.[Name])
    WHEN SO.type=''V'' THEN '' DROP VIEW  ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+ QUOTENAME(SO.[Name])
    WHEN SO.type=''P'' THEN '' DROP PROCEDURE  ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+ QUOTENAME(SO.[Name])
    WHEN SO.type=''TR'' THEN ''  DROP TRIGGER  ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+ QUOTENAME(SO.[Name])
    WHEN SO.type=''AF'' THEN ''  DROP AGGREGATE  ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+ QUOTENAME(SO.[Name])
    WHEN SO.type  IN (''FN'', ''TF'',''IF'',''FS'',''FT'') THEN '' DROP FUNCTION  ''+QUOTENAME(SCHEMA_NAME(SO.schema_id))+''.''+ QUOTENAME(SO.[Name])
    END
    FROM sys.objects SO
    WHERE SO.schema_id = schema_id(N'''+ @SchemaName +''') AND SO.type IN (''PK'', ''AF'', ''FN'', ''TF'', ''TR'', ''V'', ''U'', ''P'', ''IF'', ''FS'',''FT'')
    ORDER BY 
    CASE WHEN type = ''PK'' THEN 1
        WHEN type in (''AF'', ''FN'', ''TF'', ''P'',''IF'',''FS'',''FT'') THEN 2
        WHEN type = ''TR'' THEN 3
        WHEN type = ''V'' THEN 4
        WHEN type = ''U'' THEN 5
        ELSE 6
    END'

PRINT (@SQL) 
INSERT INTO @dropcode EXEC (@SQL)

DECLARE @ID int, @statement nvarchar(1000)
DECLARE statement_cursor CURSOR

FOR SELECT SQLstatement FROM @dropcode  ORDER BY ID ASC
    OPEN statement_cursor
    FETCH statement_cursor INTO @statement
    WHILE (@@FETCH_STATUS = 0)
        BEGIN
        PRINT(@statement)
        EXEC(@statement)
        FETCH statement_cursor INTO @statement    
    END	

CLOSE statement_cursor
DEALLOCATE statement_cursor

PRINT (N'DROP SCHEMA ['+@SchemaName + ']')
EXEC (N'DROP SCHEMA ['+@SchemaName + ']')
END";
        }

        /// <summary>
        /// Hands the connection factory, the generated target table name and the batch size to the
        /// bulk copier; opening the connection and batching are left to that service.
        /// </summary>
        protected override void BulkCopy(ITableId table, IDataTable rows, ILogger logger, CancellationToken cancellationToken)
        {
            _msSqlBulkCopier.BulkCopy(GetDbConnection, SqlQueryGenerator.GenerateSql(table), rows, _bulkCopySize, logger);
        }

        /// <summary>
        /// Emits CREATE VIEW when the view is missing and ALTER VIEW otherwise, so a rerun updates
        /// the view in place. Both run through EXEC because view DDL must start its own batch,
        /// which is why the name and the select text are escaped by doubling. WITH SCHEMABINDING is
        /// added only when the caller asks for it and the SchemaBinding switch is on.
        /// </summary>
        protected override string CreateViewQuery(ITableId toTable, IQuerySql fromSql, bool schemaBound)
        {
            // SQL Server rejects ORDER BY inside a view unless the select has TOP, so ordered
            // selects are adjusted before the text is generated.
            fromSql.EnsureOrderedSelectsHaveTop();
            string toName = SqlQueryGenerator.GenerateSql(toTable).EscapeByDoubling();
            string fromSqlQuery = fromSql.GenerateQuerySql(SqlQueryGenerator).EscapeByDoubling();
            string schemaBindingQuery = ModellerCoreSwitch.SchemaBinding.Enabled && schemaBound ? " WITH SCHEMABINDING" : "";
            return $@"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'{toName}'))
    EXEC (N'CREATE VIEW {toName}{schemaBindingQuery} AS {fromSqlQuery}')
ELSE
    EXEC (N'ALTER VIEW {toName}{schemaBindingQuery} AS {fromSqlQuery}')";
        }

        /// <summary>
        /// Brings a table's indexes in line with the desired list in three passes. It first drops
        /// owned indexes that are no longer wanted, then creates missing ones, then drops and
        /// recreates those whose definition differs. Desired names go through GetIndexName, so
        /// matching against existing indexes is by the prefixed, hashed name. The index service
        /// calls get CancellationToken.None, so the caller's token cannot stop a drop before its
        /// matching create.
        /// </summary>
        public override void UpdateIndexes(ITableId tableId, IEnumerable<WarehouseIndex> indexes, ILogger logger, CancellationToken cancellationToken)
        {
            // A desired index keeps its uniqueness, columns and index type; only its name is
            // rewritten.
            var desiredIndexes = indexes.Select(i => new MsSqlServerWarehouseIndex(GetIndexName(i.Name), i.IsUnique, i.Columns, i.IndexType)).ToList();
            var existingIndexes = _warehouseIndexService.GetIndexes(tableId, logger, cancellationToken).ToDictionary(i => i.Name);
            // Drop indexes no longer required
            var indexesToDrop = existingIndexes.Values
                .Where(i => IsPelvazoIndex(i) && desiredIndexes.None(c => c.Name == i.Name))
                .ToList();
            foreach (var existingIndex in indexesToDrop)
            {
                logger.Debug("Dropping index: {IndexName}", existingIndex.Name);
                _warehouseIndexService.DropIndex(tableId, existingIndex, logger, CancellationToken.None);
            }
            // Create missing indexes
            var indexesToCreate = desiredIndexes
                .Where(i => !existingIndexes.ContainsKey(i.Name))
                .ToList();
            foreach (var newIndex in indexesToCreate)
            {
                logger.Debug("Creating index: {IndexName}", newIndex.Name);
                _warehouseIndexService.CreateIndex(tableId, newIndex, logger, CancellationToken.None);
            }
            // Replace non-matching indexes
            var indexesToUpdate = desiredIndexes
                .Where(i => existingIndexes.ContainsKey(i.Name))
                .Select(i => (existingIndex: existingIndexes[i.Name], newIndex: i))
                .Where(p => !AreEqual(p.existingIndex, p.newIndex))
                .ToList();
            // A changed index is dropped before it is recreated, because both carry the same name.
            foreach (var (existingIndex, newIndex) in indexesToUpdate)
            {
                logger.Debug("Updating index: {IndexName}", newIndex.Name);
                _warehouseIndexService.DropIndex(tableId, existingIndex, logger, CancellationToken.None);
                _warehouseIndexService.CreateIndex(tableId, newIndex, logger, CancellationToken.None);
            }
        }

        /// <summary>
        /// Lists schema-bound references whose target has a module definition. OBJECT_DEFINITION is
        /// NULL for tables, so targets are views and functions, not base tables. DISTINCT collapses
        /// the several rows per column reference into one pair per object. Each row becomes a
        /// referencing-to-referenced pair of names.
        /// </summary>
        public override IReadOnlyList<DatabaseViewReference> GetViewDependencies(CancellationToken cancellationToken)
        {
            string getViewDependenciesSql = @"SELECT 
OBJECT_SCHEMA_NAME([view_dependencies].[referencing_id]) AS [ReferencingSchema],
OBJECT_NAME([view_dependencies].[referencing_id]) AS [ReferencingObject],
OBJECT_SCHEMA_NAME([view_dependencies].[referenced_id]) AS [ReferencedSchema],
OBJECT_NAME([view_dependencies].[referenced_id]) AS [ReferencedObject]
FROM (
SELECT DISTINCT [referencing_id], [referenced_id]
FROM [sys].[sql_expression_dependencies]
WHERE [is_schema_bound_reference] = 1
AND [referenced_class] = 1
AND OBJECT_DEFINITION([referenced_id]) IS NOT NULL
) AS [view_dependencies]";
            var table = DatabaseExecutor.ExecuteTableQuery(getViewDependenciesSql, Log.Logger, cancellationToken);
            int referencingSchemaColumn = table.Schema.Ordinal("ReferencingSchema");
            int referencingTableColumn = table.Schema.Ordinal("ReferencingObject");
            int referencedSchemaColumn = table.Schema.Ordinal("ReferencedSchema");
            int referencedTableColumn = table.Schema.Ordinal("ReferencedObject");
            return table.Rows.Select(r =>
            {
                var referencingTableId = new NamedTableId((string)r[referencingSchemaColumn], (string)r[referencingTableColumn]);
                var referencedTableId = new NamedTableId((string)r[referencedSchemaColumn], (string)r[referencedTableColumn]);
                return new DatabaseViewReference(referencingTableId, referencedTableId);
            })
                .ToList();
        }

        /// <summary>
        /// Decides whether an existing index can stay as it is. With the ColumnarIndexOption switch
        /// on, only index type and column order are compared, and uniqueness is ignored. With it
        /// off, uniqueness and columns must match, and any desired ColumnStore index counts as
        /// different. That index is then dropped and recreated on every call to UpdateIndexes.
        /// </summary>
        private static bool AreEqual(MsSqlServerWarehouseIndex existingIndex, MsSqlServerWarehouseIndex newIndex)
        {
            if (ModellerCoreSwitch.ColumnarIndexOption.Enabled)
            {
                return existingIndex.IndexType == newIndex.IndexType &&
                       existingIndex.Columns.SequenceEqual(newIndex.Columns);
            }

            return existingIndex.IsUnique == newIndex.IsUnique &&
                   existingIndex.Columns.SequenceEqual(newIndex.Columns) &&
                    newIndex.IndexType != PipelineIndexType.ColumnStore;
        }

        private static bool IsPelvazoIndex(MsSqlServerWarehouseIndex index)
        {
            return index.Name.StartsWith(PelvazoIndexPrefix);
        }

        /// <summary>
        /// Builds "Pelvazo_" plus the name, then appends "_" and the first 20 characters of a short
        /// SHA-512 hash of the name. AppendSuffix receives the 128-character limit of SQL Server
        /// identifiers. The same input name always yields the same index name, which UpdateIndexes
        /// relies on to match existing indexes.
        /// </summary>
        private static string GetIndexName(string indexName)
        {
            string hashedIndexName = indexName.SHA512HashShort().Truncate(20);
            return string.Concat(PelvazoIndexPrefix, indexName).AppendSuffix("_" + hashedIndexName, 128);
        }

        /// <summary>
        /// The generated name is escaped by doubling because it is embedded in an N'...' literal
        /// for OBJECT_ID.
        /// </summary>
        public override bool ViewExists(ITableId table, CancellationToken cancellationToken)
        {
            string toName = SqlQueryGenerator.GenerateSql(table).EscapeByDoubling();
            string query = $"SELECT 1 FROM sys.views WHERE object_id = OBJECT_ID(N'{toName}')";
            return ExecuteExists(query, cancellationToken);
        }

        /// <summary>
        /// The IF EXISTS guard makes dropping a view that is not there a no-op. The second use of
        /// the name is not doubled, because it is plain DDL, not a string literal.
        /// </summary>
        public override void DropView(ITableId table, CancellationToken cancellationToken)
        {
            string toName = SqlQueryGenerator.GenerateSql(table).EscapeByDoubling();
            string query = $@"IF EXISTS(SELECT 1 FROM sys.views v WHERE v.object_id = OBJECT_ID(N'{toName}')) 
DROP VIEW {SqlQueryGenerator.GenerateSql(table)}";
            ExecuteNonQuery(query, Log.Logger, cancellationToken);
        }

        /// <summary>
        /// With truncate, the table is emptied and refilled inside one batch, with its indexes
        /// disabled around the load. Without it, a single INSERT ... SELECT appends rows. The
        /// number returned is whatever ExecuteNonQuery reports for the batch.
        /// </summary>
        protected override long InsertIntoTable(ITableId tableName, QSelect selectQuery, bool truncate, ILogger logger, CancellationToken cancellationToken)
        {
            IModifySql[] queries = truncate
                ? CreateTruncateInsertQueries(tableName, selectQuery, logger, cancellationToken)
                : new[] { CreateInsertQuery(tableName, selectQuery) };
            return ExecuteNonQuery(GenerateNonQuery(queries), logger, cancellationToken);
        }

        /// <summary>
        /// Order matters: indexes are disabled first so the insert does not maintain them row by
        /// row, then the table is truncated and filled, and REBUILD at the end re-enables each
        /// index. The same index list drives both ends, so every disabled index is rebuilt.
        /// </summary>
        private IModifySql[] CreateTruncateInsertQueries(ITableId tableName, QSelect selectQuery, ILogger logger, CancellationToken cancellationToken)
        {
            var indexes = _warehouseIndexService.GetIndexes(tableName, logger, cancellationToken);
            var queries = new List<IModifySql>();
            queries.AddRange(indexes
                .Select(i => DisableIndexQuery(tableName, i)));
            queries.Add(new QTruncate(tableName));
            queries.Add(CreateInsertQuery(tableName, selectQuery));
            queries.AddRange(indexes
                .Select(i => EnableIndexQuery(tableName, i)));
            return queries.ToArray();
        }

        private IModifySql DisableIndexQuery(ITableId table, MsSqlServerWarehouseIndex index)
        {
            string indexName = SqlQueryGenerator.GenerateSql(index.Name);
            string tableName = SqlQueryGenerator.GenerateSql(table);
            return new QTextQuery($@"ALTER INDEX {indexName} ON {tableName} DISABLE");
        }

        private IModifySql EnableIndexQuery(ITableId table, MsSqlServerWarehouseIndex index)
        {
            string indexName = SqlQueryGenerator.GenerateSql(index.Name);
            string tableName = SqlQueryGenerator.GenerateSql(table);
            return new QTextQuery($@"ALTER INDEX {indexName} ON {tableName} REBUILD");
        }

        /// <summary>
        /// Adds only the rows of the adds table whose key values are not already in the target; see
        /// GenerateInsertSql.
        /// </summary>
        protected override string CreateIncrementalAddQuery(ITableId table, ITableId adds, WarehouseTableSchema schema, WarehouseTimeStamp timestamp)
        {
            var keys = schema.KeyColumns();
            return GenerateInsertSql(table, adds, schema, keys, timestamp);
        }

        /// <summary>
        /// Updates changed rows first and then inserts new ones. Running the update first means the
        /// insert, which skips keys already present, cannot touch rows just updated. When no column
        /// needs updating, only the insert is emitted.
        /// </summary>
        protected override string CreateIncrementalMergeQuery(ITableId table, ITableId updates, WarehouseTableSchema schema, WarehouseTimeStamp timestamp, HashSet<ColumnId> columnsToExcludeFromTimestamp)
        {
            var keys = schema.KeyColumns();
            // Doing this update statement at this point is an optimisation intended for columnar storage, to allow a batch update as opposed to single values later.
            string updateSql = GenerateUpdateSql(table, updates, schema, keys, timestamp, columnsToExcludeFromTimestamp);
            string insertSql = GenerateInsertSql(table, updates, schema, keys, timestamp);
            return (updateSql.IsNotEmpty() ? updateSql + "\r\n;" : string.Empty) + insertSql;
        }

        /// <summary>
        /// Deletes target rows whose key has no match in the existing table, using a left join and
        /// a NULL test on the first key column. A schema with no key columns makes First() throw.
        /// </summary>
        protected override string CreateIncrementalDeleteQuery(ITableId table, ITableId existing, WarehouseTableSchema schema)
        {
            var keys = schema.KeyColumns()
                .Select(c => SqlQueryGenerator.GenerateSql(c.Name))
                .ToList();
            string keyJoin = keys.Select(k => "[TEMP]." + k + " = [DEST]." + k).Join(" AND ");

            return @"DELETE [DEST] FROM " + SqlQueryGenerator.GenerateSql(table) + @" AS [DEST]
LEFT OUTER JOIN " + SqlQueryGenerator.GenerateSql(existing) + @" AS [TEMP] ON " + keyJoin + @"
WHERE [TEMP]." + keys.First() + @" IS NULL";
        }

        /// <summary>
        /// Copies timestamps from the existing table onto matching target rows. The created time is
        /// always copied. The modified time is copied only when every compared data column is
        /// equal, and otherwise the target's own value is kept. With no data columns, the check is
        /// "1 = 1", so the old modified time is carried over. A NULL on either side makes "=" not
        /// true, so that row keeps its new timestamp. The method returns null when the table has
        /// neither timestamp column.
        /// </summary>
        protected override string CreateMergeExistingTimestampsQuery(ITableId table, ITableId existing, WarehouseTableSchema schema, HashSet<ColumnId> columnsToExcludeFromTimestamp)
        {
            var keyColumns = schema.KeyColumns();
            // Without key columns the join could not pair rows, so this fails instead of producing
            // SQL that would update every combination.
            if (keyColumns.None())
            {
                throw new InvalidOperationException("No keys for timestamp merge");
            }
            var targetName = SqlQueryGenerator.GenerateSql(table);
            var existingName = SqlQueryGenerator.GenerateSql(existing);
            var joinColumns = keyColumns.Select(c => "[Target]." + SqlQueryGenerator.GenerateSql(c.Name) + " = [Existing]." + SqlQueryGenerator.GenerateSql(c.Name)).Join(" AND ");
            var dataColumns = schema.Columns
                .Except(keyColumns)
                .Where(c => !c.IsWarehouseModifiedTimeColumn() && !c.IsWarehouseCreatedTimeColumn() && !c.IsSourceTimestampColumn() && !columnsToExcludeFromTimestamp.Contains(new ColumnId(c.Name))).ToList();
            var dataChangedCheck = dataColumns.Any() ? dataColumns.Select(c => "[Target]." + SqlQueryGenerator.GenerateSql(c.Name) + " = [Existing]." + SqlQueryGenerator.GenerateSql(c.Name)).Join(" AND ") : "1 = 1";
            var createdTimeName = SqlQueryGenerator.GenerateSql("Pelvazo_CreatedTime");
            var createdTimeMerge = schema.Columns.Any(c => c.IsWarehouseCreatedTimeColumn()) ? "[Target]." + createdTimeName + " = [Existing]." + createdTimeName : null;
            var modifiedTimeName = SqlQueryGenerator.GenerateSql("Pelvazo_Timestamp");
            var modifiedTimeMerge = schema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn()) ? "[Target]." + modifiedTimeName + " = IIF(" + dataChangedCheck + ", [Existing]." + modifiedTimeName + ", [Target]." + modifiedTimeName + ")" : null;
            if (createdTimeMerge == null && modifiedTimeMerge == null)
            {
                return null;
            }
            var updateColumns = new[] { createdTimeMerge, modifiedTimeMerge }.NotNull().Join(",");
            return $@"UPDATE [Target]
SET {updateColumns}
FROM {targetName} AS [Target]
INNER JOIN {existingName} AS [Existing]
ON {joinColumns};";
        }

        /// <summary>
        /// Deletes target rows that equal a row of the deletes table on every column of its schema,
        /// not only on keys. An empty column list would give an EXISTS with no condition and delete
        /// every row, hence the exception.
        /// </summary>
        protected override string CreateDeleteMatchingKeysQuery(ITableId table, ITableId deletes, WarehouseTableSchema deleteTableSchema)
        {
            if (deleteTableSchema.Columns.None())
            {
                throw new InvalidOperationException("No columns could be used for delete matching");
            }
            var targetTable = SqlQueryGenerator.GenerateSql(table);
            var deleteTable = SqlQueryGenerator.GenerateSql(deletes);
            var joinClauses = deleteTableSchema.Columns.Select(c =>
                targetTable + "." + SqlQueryGenerator.GenerateSql(c.Name) + " = [Deletes]." + SqlQueryGenerator.GenerateSql(c.Name))
                .Join(" AND ");
            return @"DELETE FROM " + targetTable + @"
WHERE EXISTS (
    SELECT 1
    FROM " + deleteTable + @" AS [Deletes]
    WHERE " + joinClauses + @"
)";
        }

        /// <summary>
        /// Builds the UPDATE half of an incremental merge. Only non-key data columns are set, and
        /// columns excluded from the timestamp are not set at all. The WHERE clause limits the
        /// update to rows where at least one of those columns changed. It returns an empty string
        /// when there is nothing to set, and the caller then emits the insert alone.
        /// </summary>
        private string GenerateUpdateSql(ITableId table, ITableId updates, WarehouseTableSchema schema, IReadOnlyList<WarehouseTableColumn> primaryKeys, WarehouseTimeStamp timestamp, HashSet<ColumnId> columnsToExcludeFromTimestamp)
        {
            var nonPrimaryKeys = schema.Columns.Except(primaryKeys).ToList();
            var columns = nonPrimaryKeys.Where(c => !c.IsWarehouseModifiedTimeColumn() && !c.IsWarehouseCreatedTimeColumn() && !c.IsSourceTimestampColumn() && !columnsToExcludeFromTimestamp.Contains(new ColumnId(c.Name))).ToList();
            if (columns.None())
            {
                // These tables do not have any columns that need updating, only an insert will be needed
                return string.Empty;
            }
            var setClauses = columns
                .Select(c => SqlQueryGenerator.GenerateSql(c.Name) + " = [TEMP]." + SqlQueryGenerator.GenerateSql(c.Name))
                .ToList();
            // The modified time is set to the load timestamp only on rows the change check lets
            // through, so unchanged rows keep their old time.
            if (nonPrimaryKeys.Any(c => c.IsWarehouseModifiedTimeColumn()))
            {
                setClauses.Add(GenerateTimestampExpression(timestamp));
            }
            if (nonPrimaryKeys.Any(c => c.IsSourceTimestampColumn()))
            {
                setClauses.Add(SqlQueryGenerator.GenerateSql("Pelvazo_SourceTimestamp") + " = [TEMP]." + SqlQueryGenerator.GenerateSql("Pelvazo_SourceTimestamp"));
            }
            // Catches changes that "<>" alone misses when NULLs are involved. For example, with
            // DEST NULL and TEMP 5, "<>" is unknown and NULLIF(DEST, TEMP) is NULL, but
            // NULLIF(TEMP, DEST) is 5, so the row counts as changed. When both sides are NULL, all
            // three tests fail and the row is left alone.
            var dataChangedCheck = columns.Select(c =>
            {
                string columnForUpdate = SqlQueryGenerator.GenerateSql(c.Name);
                return $"[DEST].{columnForUpdate} <> [TEMP].{columnForUpdate} OR NULLIF([DEST].{columnForUpdate}, [TEMP].{columnForUpdate}) IS NOT NULL OR NULLIF([TEMP].{columnForUpdate}, [DEST].{columnForUpdate}) IS NOT NULL";
            }).Join("\n OR ");
            string targetTable = SqlQueryGenerator.GenerateSql(table);
            string updatesTable = SqlQueryGenerator.GenerateSql(updates);
            string tempColumns = setClauses.Join("\n,");
            string tempKeys = primaryKeys.Select(c => "[TEMP]." + SqlQueryGenerator.GenerateSql(c.Name) + " = [DEST]." + SqlQueryGenerator.GenerateSql(c.Name)).Join(" AND ");
            return $@"UPDATE {targetTable}
SET {tempColumns}
FROM {updatesTable} AS TEMP, {targetTable} AS DEST
WHERE {tempKeys} AND ({dataChangedCheck})";
        }

        /// <summary>
        /// Inserts rows from the source table whose keys have no match in the target, found with a
        /// left join and a NULL test on the first key. Every column except the modified-time column
        /// is copied from TEMP. The modified time, when present, is filled with the load timestamp.
        /// A key list with no columns makes First() throw.
        /// </summary>
        private string GenerateInsertSql(ITableId table, ITableId adds, WarehouseTableSchema schema, IReadOnlyList<WarehouseTableColumn> primaryKeys, WarehouseTimeStamp timestamp)
        {
            var keys = primaryKeys.Select(c =>
                SqlQueryGenerator.GenerateSql(c.Name))
                .ToList();
            var insertPrimaryKeys = schema.Columns.Where(c => !c.IsWarehouseModifiedTimeColumn())
                .ToList();
            var insertColumns = insertPrimaryKeys
                .Select(c => SqlQueryGenerator.GenerateSql(c.Name))
                .ToList();
            var selectColumns = insertPrimaryKeys.Select(c => SqlQueryGenerator.GenerateSql(c.Name))
                .Select(c => "[TEMP]." + c)
                .ToList();
            if (schema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn()))
            {
                insertColumns.Add(SqlQueryGenerator.GenerateSql("Pelvazo_Timestamp"));
                // In a SELECT list, "[column] = value" is T-SQL alias syntax, so the same
                // expression that serves as a SET clause in updates supplies the timestamp column
                // here.
                selectColumns.Add(GenerateTimestampExpression(timestamp));
            }
            string insertSql = @"SELECT " + selectColumns.Join(",") + @"
FROM " + SqlQueryGenerator.GenerateSql(adds) + @" AS TEMP
LEFT OUTER JOIN " + SqlQueryGenerator.GenerateSql(table) + @" AS DEST ON " + keys.Select(k => "[TEMP]." + k + " = [DEST]." + k).Join(" AND ") + @"
WHERE [DEST]." + keys.First() + @" IS NULL";
            return @"INSERT INTO " + SqlQueryGenerator.GenerateSql(table) + @" (" + insertColumns.Join(",") + @")
" + insertSql;
        }

        /// <summary>
        /// Renders "[Pelvazo_Timestamp] = &lt;UTC literal&gt;". It is used both as a SET assignment
        /// and as a SELECT column alias.
        /// </summary>
        private string GenerateTimestampExpression(WarehouseTimeStamp timestamp)
        {
            string columnName = SqlQueryGenerator.GenerateSql("Pelvazo_Timestamp");
            string timestampLiteral = SqlQueryGenerator.GenerateSql(new QLiteral(new SqlDateTimeDataType(null), timestamp.ToDateTimeUtc()));
            return $"{columnName} = {timestampLiteral}";
        }

        /// <summary>
        /// sp_rename cannot change a table's schema. A move across schemas is therefore done in
        /// three steps: rename to a fresh GUID name in the source schema, transfer to the target
        /// schema, then rename to the final name. All three run in one transaction. The GUID name
        /// keeps the transfer from colliding with a table of the same name in the target schema.
        /// </summary>
        public override void RenameTable(ITableId toTable, ITableId fromTable, ILogger logger, CancellationToken cancellationToken)
        {
            var toTableName = SchemaInfo.Resolve(toTable);
            var fromTableName = SchemaInfo.Resolve(fromTable);
            if (toTableName.Schema != fromTableName.Schema)
            {
                // rename procedure doesn't support renames across schemas, workaround is to move the table into a temporary schema before moving to the final schema
                var queries = new List<string>();
                var tempTable = new NamedTableId(fromTableName.Schema, Guid.NewGuid().ToString());

                queries.Add(RenameTableWithinSameSchemaQuery(fromTable, tempTable));

                string schemaName = SqlQueryGenerator.GenerateSql(toTableName.Schema);
                string tableName = SqlQueryGenerator.GenerateSql(tempTable);
                string transferQuery = $"ALTER SCHEMA {schemaName} TRANSFER {tableName}";
                queries.Add(transferQuery);

                var tempTableInFinalSchema = new NamedTableId(toTableName.Schema, tempTable.Table);
                queries.Add(RenameTableWithinSameSchemaQuery(tempTableInFinalSchema, toTable));

                string multiQuery = queries.Join(";\r\n");
                ExecuteNonQuery(WrapQueryInTransaction(multiQuery), logger, cancellationToken);
            }
            else
            {
                ExecuteNonQuery(RenameTableWithinSameSchemaQuery(fromTable, toTable), logger, cancellationToken);
            }
        }

        /// <summary>
        /// Recreates the table when the column-store setting changes, when any column is added, or
        /// when a column change is destructive. Otherwise it tries an in-place ALTER through the
        /// table service. A SqlException from that ALTER falls back to recreating the table. The
        /// returned status tells the caller which path was taken.
        /// </summary>
        protected override TableCreationStatus TryModifyTable(ITableId tableId, WarehouseTableSchema tableSchema, ILogger logger, WarehouseTableSchema existingSchema, CancellationToken cancellationToken)
        {
            var columnstoreIndexChange = existingSchema.IsColumnStore != tableSchema.IsColumnStore;
            var nonDestructiveChanges = AreChangesNonDestructive(existingSchema, tableSchema);
            var addedColumns = _tableSchemaComparer.GetAddedColumns(existingSchema, tableSchema);
            bool hasColumnAdditions = addedColumns.Any();

            if (columnstoreIndexChange || hasColumnAdditions || !nonDestructiveChanges)
            {
                RecreateTable(tableId, tableSchema, logger);
                return TableCreationStatus.ExistsRecreated;
            }
            try
            {
                _warehouseTableService.AlterTable(tableId, tableSchema, existingSchema, logger, cancellationToken);
                return TableCreationStatus.ExistsNotDropped;
            }
            catch (SqlException ex)
            {
                logger.Information(ex, "Update primary key failed, recreating table");
                RecreateTable(tableId, tableSchema, logger);
                return TableCreationStatus.ExistsRecreated;
            }
        }

        /// <summary>
        /// sp_rename takes the old name as a qualified string, escaped by doubling, and the new
        /// name as a table name only; the schema cannot change here.
        /// </summary>
        private string RenameTableWithinSameSchemaQuery(ITableId fromTable, ITableId toTable)
        {
            string oldName = SqlQueryGenerator.GenerateSql(fromTable).EscapeByDoubling();
            string newNameOnly = SqlQueryGenerator.GenerateSql(SchemaInfo.Resolve(toTable).Table);
            return $"EXEC sp_rename N'{oldName}', {newNameOnly}";
        }

        /// <summary>
        /// Every column in the new schema is compared with the existing column of the same name. A
        /// column missing from the existing schema is looked up as the dictionary's missing value,
        /// and the comparer decides what that means.
        /// </summary>
        private bool AreChangesNonDestructive(WarehouseTableSchema existingColumns, WarehouseTableSchema newColumns)
        {
            var cols = existingColumns.Columns.ToDictionary(e => e.Name, e => e);
            var comparer = new WarehouseColumnComparer(_queryDataTypeNameGenerator);
            return newColumns.Columns.All(c => comparer.AreChangesNonDestructive(c, cols.Get(c.Name)));
        }

        /// <summary>
        /// Sends SQL Server info messages, such as PRINT output from the generated scripts, to the
        /// query message logger.
        /// </summary>
        protected override IConnectionEventLogger GetConnectionEventLogger(IQueryMessageLogger queryMessageLogger)
        {
            return new SqlConnectionEventLogger((_, args) => queryMessageLogger.AddMessage(args.Message));
        }

        protected override string WrapQueryInTransaction(string query)
        {
            return MsSqlTransactionGenerationHelper.WrapQueryInTransaction(query);
        }

        /// <summary>
        /// Finds views in the Preview schema created more than one day ago; GetDate() - 1 subtracts
        /// one day from the current server time.
        /// </summary>
        protected override IEnumerable<DatabaseObject> GetOldPreviewViews(CancellationToken cancellationToken)
        {
            const string query = @"SELECT v.name 
FROM sys.views v 
JOIN sys.schemas s 
ON s.schema_id = v.schema_id 
WHERE s.name = N'Preview' 
AND v.create_date < (GetDate() - 1)";
            return GetDatabaseObjectsInPreviewInstance(query, TableType.View, cancellationToken);
        }

        /// <summary>
        /// Matches Preview tables and views whose names end with the short form of the preview
        /// instance id. The id is escaped by doubling because it sits in an N'...' LIKE pattern.
        /// </summary>
        protected override IEnumerable<DatabaseObject> GetPreviewTablesAndViews(Guid previewInstanceId, CancellationToken cancellationToken)
        {
            var idString = previewInstanceId.FormatShort().EscapeByDoubling();
            var tablesQuery = $@"SELECT t.name 
FROM sys.tables t 
JOIN sys.schemas s 
ON s.schema_id = t.schema_id 
WHERE s.name = N'Preview' 
AND t.name LIKE N'%{idString}'";
            var viewsQuery = $@"SELECT v.name 
FROM sys.views v 
JOIN sys.schemas s 
ON s.schema_id = v.schema_id 
WHERE s.name = N'Preview' 
AND v.name LIKE N'%{idString}'";
            var tables = GetDatabaseObjectsInPreviewInstance(tablesQuery, TableType.Table, cancellationToken);
            var views = GetDatabaseObjectsInPreviewInstance(viewsQuery, TableType.View, cancellationToken);
            return tables.Concat(views);
        }

        /// <summary>
        /// Each returned name is wrapped as a table id in the Preview schema with the given object
        /// type; the list is materialized before returning.
        /// </summary>
        private IEnumerable<DatabaseObject> GetDatabaseObjectsInPreviewInstance(string sql, TableType tableType, CancellationToken cancellationToken)
        {
            return ExecuteTableQuery(sql, Log.Logger, cancellationToken)
            .Rows
            .Select(r => new DatabaseObject(tableType, new NamedTableId("Preview", (string)r[0])))
            .ToList();
        }

        /// <summary>
        /// Runs the composite upgrader with a context holding this executor and the query executor,
        /// so the upgraders can use both.
        /// </summary>
        public override void Upgrade(ILogger logger)
        {
            _upgrader.Upgrade(new WarehouseUpgraderContext(this, DatabaseExecutor), logger);
        }

        public override Version LatestWarehouseVersion => WarehouseVersions.LatestVersion;

        public override long MaterializeHistory(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            return _warehouseHistoryService.Materialize(historyTable, schema, fromSql, timestamp, logger, cancellationToken);
        }

        public override long MaterializeHistoryUpdates(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            return _warehouseHistoryService.MaterializeUpdates(historyTable, schema, fromSql, timestamp, logger, cancellationToken);
        }

        public override long BackfillHistory(ITableId historyTable, HistoryTableSchema schema, IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, CancellationToken cancellationToken)
        {
            return _warehouseHistoryService.Backfill(historyTable, schema, newColumns, logger, cancellationToken);
        }

        /// <summary>
        /// Rebuilds a change tracking table: disable its indexes, truncate it, run the
        /// materialization statements, then rebuild the indexes. The whole batch runs in one
        /// transaction, so a failure rolls back the disable along with the rest. The parameters
        /// produced with the SQL are passed to the same execution.
        /// </summary>
        public override long MaterializeChangeTrackingFull(ITableId trackingTable, HistoryTableSchema schema, QSelect selectQuery, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            //Get indexes of the tracking table
            var indexes = _warehouseIndexService.GetIndexes(trackingTable, logger, cancellationToken);

            //Build the commands that materialize data into the tracking table
            var materialization = _warehouseHistoryService.ChangeTrackingMaterializeAll(trackingTable, schema, selectQuery, timestamp);

            var queries = new List<IModifySql>();

            //Disable indexes
            queries.AddRange(indexes
                .Select(i => DisableIndexQuery(trackingTable, i)));

            queries.Add(new QTruncate(trackingTable));

            queries.AddRange(materialization.sql);

            //Enable indexes at the end of the materialization
            queries.AddRange(indexes
                .Select(i => EnableIndexQuery(trackingTable, i)));

            var queryCommand = queries.ToArray();

            //Wrap all the queries in a transaction to make sure no indexes are left in a state of being disabled.
            string materializeTruncateInsertQuery = WrapQueryInTransaction(GenerateNonQuery(queryCommand));

            return ExecuteNonQuery(materializeTruncateInsertQuery, logger, cancellationToken, materialization.parameters.ToArray());
        }

        /// <summary>
        /// The update materialization runs as one transaction with the parameters built alongside
        /// its SQL; indexes are left enabled here, unlike the full rebuild.
        /// </summary>
        public override long MaterializeChangeTrackingUpdates(ITableId trackingTable, HistoryTableSchema schema, ITableId updates, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            var materialization = _warehouseHistoryService.ChangeTrackingMaterializeUpdates(trackingTable, schema, updates, timestamp);
            var queryCommands = materialization.sql.ToArray();
            string materializeMergeQuery = WrapQueryInTransaction(GenerateNonQuery(queryCommands));

            return ExecuteNonQuery(materializeMergeQuery, logger, cancellationToken, materialization.parameters.ToArray());
        }

        /// <summary>
        /// Creates a password-based database user, or resets its password if it exists (principal
        /// type 'S'). The name appears twice: as a string parameter for the lookup and as an
        /// identifier for CREATE and ALTER USER. The password is supplied through WithStringLiteral
        /// rather than as a parameter.
        /// </summary>
        protected Maybe<SqlUserName> CreateNativeSqlUser(SqlUser sqlUser, CancellationToken cancellationToken)
        {
            ISqlQuery query = SqlQueryBuilder.Create(@"
IF NOT EXISTS(
    SELECT * FROM [sys].[database_principals] p
    WHERE p.name = @usernamestring
    AND p.type = N'S')
BEGIN
    CREATE USER @username WITH PASSWORD = @password
END
ELSE
BEGIN
    ALTER USER @username WITH PASSWORD = @password
END")
                .WithIdentifier("username", sqlUser.UserName)
                .WithStringParameter("usernamestring", sqlUser.UserName)
                .WithStringLiteral("password", sqlUser.Password, true)
                .Build();

            ExecuteNonQuery(query, cancellationToken);

            return (Maybe<SqlUserName>)new SqlUserName(sqlUser.UserName);
        }

        /// <summary>
        /// All statements for the role run as one batch joined by newlines.
        /// </summary>
        public override void CreateOrUpdateRole(
            string roleName,
            IEnumerable<IRolePermission> permissions,
            CancellationToken cancellationToken)
        {
            var query = string.Join(Environment.NewLine, CreateRoleStatements(roleName, permissions));
            ExecuteNonQuery(query, cancellationToken);
        }

        /// <summary>
        /// Yields, in order, a guarded CREATE ROLE, a revoke of every current permission of the
        /// role, and one GRANT per requested permission. Revoking first means the role ends with
        /// exactly the listed grants. The role name is quoted as an identifier where it names the
        /// role, and as a literal where it is compared in a query.
        /// </summary>
        private IEnumerable<string> CreateRoleStatements(
            string roleName,
            IEnumerable<IRolePermission> permissions)
        {
            const string ForReportingSchemaName = "Warehouse";
            yield return $@"IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = {EscapeLiteral(roleName)} AND type = N'R')
                            BEGIN
                                CREATE ROLE {EscapeIdentifier(roleName)}
                            END";

            yield return RevokePermissionsQuery(roleName);

            foreach (var permission in permissions)
            {
                // Each permission kind maps to one GRANT. The reporting permission covers the
                // whole Warehouse schema, while a table permission covers one object.
                yield return permission.Match(
                    forReportingSchemaSelectPermission => $@"GRANT SELECT ON SCHEMA :: {ForReportingSchemaName} TO {EscapeIdentifier(roleName)}",
                    tableSelectPermission => $@"GRANT SELECT ON OBJECT :: {SqlQueryGenerator.GenerateSql(tableSelectPermission.TableId)} TO {EscapeIdentifier(roleName)}",
                    executeStagingPermission => "GRANT EXECUTE ON SCHEMA :: Staging TO " + EscapeIdentifier(roleName),
                    executeDboPermission => "GRANT EXECUTE ON SCHEMA :: dbo TO " + EscapeIdentifier(roleName),
                    executeWarehousePermission => "GRANT EXECUTE ON SCHEMA :: Warehouse TO " + EscapeIdentifier(roleName),
                    alterSnapshotsPermission => "GRANT ALTER, SELECT, INSERT, UPDATE, DELETE ON SCHEMA :: Snapshots TO " + EscapeIdentifier(roleName),
                    createTablesPermission => "GRANT CREATE TABLE TO " + EscapeIdentifier(roleName)
                    );
            }
        }

        /// <summary>
        /// Clears the role's permissions and then its members; the role itself is kept.
        /// </summary>
        public override void ResetRolePermissionsAndMembers(string roleName, CancellationToken cancellationToken)
        {
            RevokeRolePermissions(roleName, cancellationToken);
            DropRoleMembers(roleName, cancellationToken);
        }

        private void RevokeRolePermissions(string roleName, CancellationToken cancellationToken)
        {
            ExecuteNonQuery(RevokePermissionsQuery(roleName), cancellationToken);
        }

        /// <summary>
        /// Builds one REVOKE per row of sys.database_permissions granted to the role and runs them
        /// as a single dynamic batch. Object permissions name the schema-qualified object, schema
        /// permissions name the schema, and database-level permissions such as CREATE TABLE have no
        /// ON clause. If the role does not exist, no rows match and an empty command is executed.
        /// </summary>
        private string RevokePermissionsQuery(string roleName)
        {
            return $@"
DECLARE @revokeCmd AS NVARCHAR(MAX) = N'';

SELECT @revokeCmd = @revokeCmd + '
    REVOKE ' + permission_name + CASE class_desc
        WHEN 'OBJECT_OR_COLUMN' THEN ' ON ' + QUOTENAME(OBJECT_SCHEMA_NAME(major_id)) + '.' + QUOTENAME(OBJECT_NAME(major_id))
        WHEN 'SCHEMA' THEN ' ON SCHEMA::' + SCHEMA_NAME(major_id)
        WHEN 'DATABASE' THEN ''
        END
    + ' FROM ' + QUOTENAME({EscapeLiteral(roleName)}) + ';'      
FROM sys.database_permissions
WHERE grantee_principal_id = (SELECT principal_id FROM sys.database_principals WHERE name = {EscapeLiteral(roleName)} AND type = N'R');

EXEC (@revokeCmd)";
        }

        /// <summary>
        /// Removes every member of the role first, because SQL Server will not drop a role that
        /// still has members. It then drops the role only if DATABASE_PRINCIPAL_ID finds it, so
        /// dropping a missing role does nothing.
        /// </summary>
        public override void DropRole(string roleName, CancellationToken cancellationToken)
        {
            string query = $@"
DECLARE @cmd AS NVARCHAR(MAX) = N'';
DECLARE @roleName AS sysname = {EscapeLiteral(roleName)}

SELECT @cmd = @cmd + 'ALTER ROLE ' +  QUOTENAME(rp.name)  + ' DROP MEMBER ' + QUOTENAME(mp.name) + ';'
FROM sys.database_role_members drm
  join sys.database_principals rp on (drm.role_principal_id = rp.principal_id)
  join sys.database_principals mp on (drm.member_principal_id = mp.principal_id)
WHERE rp.name = @roleName

SET @cmd = @cmd + 'IF (DATABASE_PRINCIPAL_ID(N' + QUOTENAME(@roleName, '''') + ') IS NOT NULL) DROP ROLE ' + QUOTENAME(@roleName)
EXEC(@cmd)";
            ExecuteNonQuery(query, cancellationToken);
        }

        /// <summary>
        /// Role and user names are both inserted as quoted identifiers, since ALTER ROLE does not
        /// accept parameters for them.
        /// </summary>
        public override void AddRoleMember(string roleName, SqlUserName userName, CancellationToken cancellationToken)
        {
            ISqlQuery query = SqlQueryBuilder
                .Create("ALTER ROLE @roleName ADD MEMBER @userName")
                .WithIdentifier("roleName", roleName)
                .WithIdentifier("userName", (string)userName)
                .Build();
            ExecuteNonQuery(query, cancellationToken);
        }

        public override void DropRoleMembers(string roleName, CancellationToken cancellationToken)
        {
            ExecuteNonQuery(DropMembersQuery(roleName), cancellationToken);
        }

        /// <summary>
        /// Collects an ALTER ROLE ... DROP MEMBER statement for every member of the named role and
        /// runs them in one EXEC; a role with no members runs an empty command.
        /// </summary>
        private string DropMembersQuery(string roleName)
        {
            return $@"
DECLARE @dropMembersCmd AS NVARCHAR(MAX) = N'';

SELECT @dropMembersCmd = @dropMembersCmd + 'ALTER ROLE ' +  QUOTENAME(rp.name)  + ' DROP MEMBER ' + QUOTENAME(mp.name) + ';'
FROM sys.database_role_members drm
  join sys.database_principals rp on (drm.role_principal_id = rp.principal_id)
  join sys.database_principals mp on (drm.member_principal_id = mp.principal_id)
WHERE rp.name = {EscapeLiteral(roleName)}

EXEC(@dropMembersCmd)";
        }

        /// <summary>
        /// Counts password-based database users (type 'S') with the given name; the cast to int
        /// matches COUNT(*)'s result type.
        /// </summary>
        public override bool UserExists(string username, CancellationToken cancellationToken)
        {
            ISqlQuery query = SqlQueryBuilder.Create("SELECT count(*) FROM sys.database_principals where type = 'S' AND name = @username")
                .WithStringParameter("username", username)
                .Build();

            return (int)ExecuteScalar(query, cancellationToken) > 0;
        }

        /// <summary>
        /// Same as UserExists but for database roles (type 'R').
        /// </summary>
        public override bool RoleExists(string role, CancellationToken cancellationToken)
        {
            ISqlQuery query = SqlQueryBuilder.Create("SELECT count(*) FROM sys.database_principals where type = 'R' AND name = @role")
                .WithStringParameter("role", role)
                .Build();

            return (int)ExecuteScalar(query, cancellationToken) > 0;
        }

        /// <summary>
        /// The name is used as a literal for the existence check and as an identifier for DROP
        /// USER, so a missing user is skipped instead of failing.
        /// </summary>
        public override void DropUser(string userName, CancellationToken cancellationToken)
        {
            ISqlQuery query = SqlQueryBuilder
                .Create("IF (DATABASE_PRINCIPAL_ID(@usernameString) IS NOT NULL) DROP USER @usernameIdentifier")
                .WithStringLiteral("usernameString", userName)
                .WithIdentifier("usernameIdentifier", userName)
                .Build();
            ExecuteNonQuery(query, cancellationToken);
        }

        private string EscapeIdentifier(string identifier)
        {
            return SqlQueryGenerator.GenerateSql(identifier);
        }

        /// <summary>
        /// Produces a quoted string literal of the default string type.
        /// </summary>
        private string EscapeLiteral(string literal)
        {
            return SqlQueryGenerator.GenerateSql(new QLiteral(SqlStringDataType.Default, literal));
        }

        /// <summary>
        /// Adapts a SqlInfoMessageEventHandler to IConnectionEventLogger. Each call to Log
        /// subscribes the handler to one connection's InfoMessage event, and disposing the returned
        /// object unsubscribes it. The connection must be a SqlConnection, or the cast fails.
        /// </summary>
        private class SqlConnectionEventLogger : IConnectionEventLogger
        {
            private SqlInfoMessageEventHandler _messageHandler;
            public SqlConnectionEventLogger(SqlInfoMessageEventHandler handler)
            {
                _messageHandler = handler;
            }

            public IDisposable Log(DbConnection connection)
            {
                return new SqlConnectionLoggerRegistration((SqlConnection)connection, _messageHandler);
            }

            /// <summary>
            /// Holds the connection and handler so Dispose can remove exactly the subscription made
            /// in the constructor.
            /// </summary>
            private class SqlConnectionLoggerRegistration : IDisposable
            {
                private readonly SqlConnection _connection;
                private readonly SqlInfoMessageEventHandler _handler;

                public SqlConnectionLoggerRegistration(SqlConnection connection, SqlInfoMessageEventHandler handler)
                {
                    _connection = connection;
                    _handler = handler;
                    _connection.InfoMessage += handler;
                }
                public void Dispose()
                {
                    _connection.InfoMessage -= _handler;
                }
            }
        }

        private static bool IsClustered(string constraintType) => constraintType == "CLUSTERED" || constraintType == "CLUSTERED COLUMNSTORE";

        /// <summary>
        /// Pairs a function name, used by AreTimeZoneFunctionsDeployed to check for existence, with
        /// the script that deploys it.
        /// </summary>
        protected class FunctionDeploymentScript
        {
            public FunctionDeploymentScript(string functionName, string script)
            {
                FunctionName = functionName;
                Script = script;
            }

            public string FunctionName { get; }
            public string Script { get; }
        }
    }
}
