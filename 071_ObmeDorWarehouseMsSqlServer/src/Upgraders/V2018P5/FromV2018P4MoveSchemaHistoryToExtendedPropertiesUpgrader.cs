using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P5;

/// <summary>
/// Upgrades from V2018P4. It copies every non-empty SchemaHistory value in Pelvazo.HistoryTables
/// into a "SchemaHistory" extended property on the named table, then drops the SchemaHistory and
/// StepId columns.
/// </summary>
public class FromV2018P4MoveSchemaHistoryToExtendedPropertiesUpgrader : IWarehouseUpgrader
{
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        var table = executorContext.DatabaseQueryExecutor.ExecuteTableQuery("SELECT [Schema], [Table], [SchemaHistory] FROM Pelvazo.HistoryTables", logger);
        var schemaHistories = new List<(NamedTableId resolvedId, string schemaHistory)>();
        // Collect the schemaHistories so that they can be written after the database has been "healed"; i.e. when all tables are
        // healthy. If we wrote the SchemaHistory as we read them, we may get an exception like:
        // "There is an existing unhealthy table-like object 'OverallTarget_000008' in the 'Rest' schema."
        foreach (var row in table.Rows)
        {
            var schema = (string)row.Values[table.Schema.Ordinal(nameof(NamedTableId.Schema))];
            var name = (string)row.Values[table.Schema.Ordinal(nameof(NamedTableId.Table))];
            var resolvedId = new NamedTableId(schema, name);
            var schemaHistory = (string)row.Values[table.Schema.Ordinal("SchemaHistory")];
            if (schemaHistory.IsNotEmpty())
            {
                schemaHistories.Add((resolvedId, schemaHistory));
            }
        }
        foreach (var (resolvedId, schemaHistory) in schemaHistories)
        {
            // Rows whose table is no longer in sys.tables are skipped, so their history is lost
            // when the column is dropped below.
            if(TableExists(resolvedId, executorContext.DatabaseQueryExecutor, logger))
            {
                SetTableProperty(resolvedId, "SchemaHistory", schemaHistory, executorContext.DatabaseQueryExecutor, logger);
            }
        }
        // This runs only after every property is written. An exception before this point leaves
        // both columns in place.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery("ALTER TABLE [Pelvazo].[HistoryTables] DROP COLUMN [SchemaHistory], [StepId]", logger);
    }

    public Version FromVersion => WarehouseVersion.V2018P4;

    private static bool TableExists(NamedTableId tableId, IDatabaseQueryExecutor queryExecutor, ILogger logger)
    {
        var query =
            @"SELECT * FROM sys.tables WHERE object_id = OBJECT_ID(@table)";

        var parameters = new[]
        {
            new SqlParameter("table", $"[{tableId.Schema.EscapeByDoubling("]")}].[{tableId.Table.EscapeByDoubling("]")}]")
        };
        return queryExecutor.ExecuteExists(query, logger, CancellationToken.None, parameters);
    }
    
    private static void SetTableProperty(NamedTableId resolvedId, string key, string value, IDatabaseQueryExecutor queryExecutor, ILogger logger)
    {
        // Not using [key] values for the keys, because we want these property names to be well-known, and not to change: 
        SqlParameter[] parameters =
        {
            new SqlParameter("key", key),
            new SqlParameter("val", SqlDbType.NVarChar) { Value = value },
            // TABLE is the object type for tables (there are also procedures and functions)
            new SqlParameter("schema", resolvedId.Schema),
            new SqlParameter("table", resolvedId.Table)
        };
        // sp_addextendedproperty fails if the property already exists. Dropping it first makes a
        // re-run overwrite the value instead.
        const string query =
            @"IF EXISTS(SELECT 1 FROM fn_listextendedproperty(@key, N'SCHEMA', @schema, 'TABLE', @table, NULL, NULL))
    EXEC sys.sp_dropextendedproperty @name = @key, @level0type = N'SCHEMA', @level0name = @schema, @level1type = N'TABLE',  @level1name = @table
EXEC sys.sp_addextendedproperty @name = @key, @value = @val, @level0type = N'SCHEMA', @level0name = @schema, @level1type = N'TABLE',  @level1name = @table";
        queryExecutor.ExecuteNonQuery(query, logger, null, default, parameters);
    }
}
