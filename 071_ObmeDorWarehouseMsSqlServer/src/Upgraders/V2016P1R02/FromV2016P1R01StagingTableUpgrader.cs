/*
 * Reads the published staging tables through the warehouse command executor and decodes each row's
 * SourceTableId into a schema and a table. It then issues one UPDATE per row on the named staging
 * table through the database query executor. The rows are copied to an array before the updates
 * start. A SourceTableId that does not split into exactly two parts throws from Parse, and nothing
 * here catches it, so the step ends after the rows already updated.
 */
using System;
using System.Linq;
using Serilog;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P1R02;

/// <summary>
/// Rewrites the Pelvazo_SourceTable marker in each published staging table to "schema.table", taken
/// from the encoded SourceTableId.
/// </summary>
public class FromV2016P1R01StagingTableUpgrader : IWarehouseUpgrader
{
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        var stagingTables = GetStagingTablesForDataSourceTableLoader(executorContext.WarehouseCommandExecutor);

        foreach (var row in stagingTables.Rows.ToArray())
        {
            UpdateSourceTableWithSchema(
                executorContext.DatabaseQueryExecutor,
                row,
                stagingTables.Schema, 
                logger);
        }
    }

    /// <summary>
    /// Apart from the delimiter, the filter drops empty or null ids and null staging names. This
    /// means the string casts of StagingSchemaName and StagingTableName read values that are
    /// present.
    /// </summary>
    private static Core.Relational.IDataTable GetStagingTablesForDataSourceTableLoader(IWarehouseCommandExecutor executor)
    {
        // The LIKE pattern requires the "_@_" delimiter. Its "_" is bracketed so it matches
        // literally, like the delimiter split in Parse.
        return executor.ExecuteTableQuery(new QTextQuery(
            @"SELECT [StagingSchemaName], [StagingTableName], [SourceTableId] FROM [Pelvazo].[PipelinePublishedStagingTables] 
WHERE [DataSourceId] <> ''
    AND [SourceTableId] <> ''
    AND [SourceTableId] LIKE '%[_]@[_]%' 
    AND [StagingSchemaName] IS NOT NULL
    AND [StagingTableName] IS NOT NULL"), default);
    }

    private static void UpdateSourceTableWithSchema(
        IDatabaseQueryExecutor executor,
        Core.Relational.IDataRow row,
        Core.Relational.IDataTableSchema schema,
        ILogger logger)
    {
        // Example: "dbo_@_Orders" parses to schema "dbo" and table "Orders", giving "dbo.Orders"
        // below.
        var sourceTableId = SourceTableId.Parse((string)row[schema.Ordinal("SourceTableId")]);

        // The joined value is plain text without brackets, so it is escaped only as a string
        // literal, never as an identifier.
        var servicesTableWithSchema = sourceTableId.Schema + "." + sourceTableId.Table;
        var stagingSchemaName = (string) row[schema.Ordinal("StagingSchemaName")];
        var stagingTableName = (string) row[schema.Ordinal("StagingTableName")];

        // Rows already holding the target value are skipped, so their Pelvazo_Timestamp is left
        // unchanged. Rows whose marker is NULL are not matched by <>.
        executor.ExecuteNonQuery(
            @"UPDATE [" + EscapeIdentifier(stagingSchemaName) + @"].[" + EscapeIdentifier(stagingTableName) + @"]
SET [Pelvazo_SourceTable] = '" + EscapeLiteral(servicesTableWithSchema) + @"', [Pelvazo_Timestamp] = GETUTCDATE()
WHERE [Pelvazo_SourceTable] <> '" + EscapeLiteral(servicesTableWithSchema) + "'", logger);
    }

    /// <summary>
    /// Doubles single quotes for a T-SQL string literal, so "a'b" is written as 'a''b'.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
        return value.EscapeByDoubling(@"'");
    }

    /// <summary>
    /// Doubles closing brackets for a bracket-delimited name, so "a]b" is written as [a]]b].
    /// </summary>
    private static string EscapeIdentifier(string value)
    {
        return value.EscapeByDoubling(@"]");
    }

    private sealed class SourceTableId
    {
        private const string EscapeCharacter = "@";
        /// <summary>
        /// Must stay in step with the LIKE pattern in the query, which selects only ids that
        /// contain this delimiter.
        /// </summary>
        private const string SchemaTableDelimiter = "_@_";

        public string Table { get; }
        public string Schema { get; }

        /// <summary>
        /// Null parts are rejected, while empty strings are accepted.
        /// </summary>
        private SourceTableId(string schema, string table)
        {
            Schema = schema ?? throw new ArgumentNullException(nameof(schema));
            Table = table ?? throw new ArgumentNullException(nameof(table));
        }

        private static string Unescape(string schemaOrTable)
        {
            return schemaOrTable.UnescapeByDoubling(EscapeCharacter);
        }

        public static SourceTableId Parse(string encodedId)
        {
            if (encodedId == null)
                throw new ArgumentNullException(nameof(encodedId));

            // StringSplitOptions.None keeps empty parts: "_@_Orders" gives schema "" and table
            // "Orders", while "a_@_b_@_c" gives three parts and is rejected.
            var components = encodedId.Split(new[] { SchemaTableDelimiter }, StringSplitOptions.None).ToArray();

            if (components.Length != 2)
            {
                throw new NamedTableIdInvalidEncodedIdException();
            }

            return new SourceTableId(Unescape(components[0]), Unescape(components[1]));
        }

        /// <summary>
        /// Nested and private, so code outside this upgrader can catch it only as Exception.
        /// </summary>
        private class NamedTableIdInvalidEncodedIdException : Exception
        {
        }
    }

    public Version FromVersion
    {
        get { return WarehouseVersion.V2016P1R01; }
    }
}
