/*
 * Template for per-table JSON upgrades. It reads Schema, Table and one JSON column from every row
 * and asks the subclass's CanUpdateRow about the parsed value. It then either rewrites the column
 * with the subclass's transform, applied through RecursiveJsonObjectUpgrader, or deletes the row.
 * Subclasses supply only the check and the transform, while querying, escaping and the per-row
 * loop stay here. The row set is copied to an array before any write. Nothing is caught, so an
 * error ends the table part-way.
 */
using System.Collections.Concurrent;
using System.Linq;
using Serilog;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03;

public abstract class FromV2017P1R02TableUpgrader : IFromV2017P1R02TableUpgrader
{
    private const string SchemaColumn = "Schema";
    private const string TableColumn = "Table";

    /// <summary>
    /// Called once for each row that is rewritten.
    /// </summary>
    protected abstract IJObjectUpgradeTransform GetUpgradeTransform();

    /// <summary>
    /// Returns true to keep and upgrade the row, or false to have it deleted.
    /// </summary>
    public abstract bool CanUpdateRow(JsonObject jsonObject);

    public void Upgrade(
        IDatabaseQueryExecutor executor,
        FromV2017P1R02TableAndColumn fromV2017P1R01TableToUpdate,
        ILogger logger)
    {
        var stagingTables = GetStagingTablesForPreviewTables(executor, fromV2017P1R01TableToUpdate, logger);

        foreach (var row in stagingTables.Rows.ToArray())
        {
            UpdateLoaderSummary(
                executor,
                row,
                stagingTables.Schema,
                fromV2017P1R01TableToUpdate,
                logger);
        }
    }

    private static IDatabaseDataTable GetStagingTablesForPreviewTables(IDatabaseQueryExecutor executor,
        FromV2017P1R02TableAndColumn fromV2017P1R01TableToUpdate, ILogger logger)
    {
        // There is no filter, so every row is judged. Table is spliced in as given, and Column is
        // bracketed here.
        return executor.ExecuteTableQuery(@"SELECT [Schema], [Table], [" + fromV2017P1R01TableToUpdate.Column + @"] 
FROM " + fromV2017P1R01TableToUpdate.Table, logger);
    }

    private void UpdateLoaderSummary(
        IDatabaseQueryExecutor executor,
        IDataRow row,
        IDataTableSchema schema,
        FromV2017P1R02TableAndColumn fromV2017P1R01TableToUpdate,
        ILogger logger)
    {
        var hashSummary = (string)row[schema.Ordinal(fromV2017P1R01TableToUpdate.Column)];
        var tableSchema = (string)row[schema.Ordinal(SchemaColumn)];
        var tableName = (string)row[schema.Ordinal(TableColumn)];

        // The string overload below is chosen here; it parses the text before calling the
        // subclass's check.
        if (CanUpdateRow(hashSummary))
            UpdatePreviewTablesRow(executor, tableSchema, tableName, UpgradeColumn(hashSummary), fromV2017P1R01TableToUpdate, logger);
        else
            DeletePreviewTablesRow(executor, tableSchema, tableName, fromV2017P1R01TableToUpdate, logger);
    }


    private static void UpdatePreviewTablesRow(IDatabaseQueryExecutor executor, string tableSchema, string tableName,
        string newSummary, FromV2017P1R02TableAndColumn fromV2017P1R01TableToUpdate, ILogger logger)
    {
        // All rows with this Schema and Table pair get the new text. Only the values are escaped,
        // not the table or column names.
        executor.ExecuteNonQuery(
            "UPDATE " + fromV2017P1R01TableToUpdate.Table + @"
SET [" + fromV2017P1R01TableToUpdate.Column + @"] = '" + EscapeLiteral(newSummary) + @"'
WHERE [Schema] = '" + EscapeLiteral(tableSchema) + @"' AND [Table] = '" + EscapeLiteral(tableName) + @"'",
            logger);
    }

    private static void DeletePreviewTablesRow(IDatabaseQueryExecutor executor, string tableSchema, string tableName,
        FromV2017P1R02TableAndColumn fromV2017P1R01TableToUpdate, ILogger logger)
    {
        // Deletes every row with this Schema and Table pair.
        executor.ExecuteNonQuery(
            "DELETE FROM " + fromV2017P1R01TableToUpdate.Table + @"
WHERE [Schema] = '" + EscapeLiteral(tableSchema) + @"' AND [Table] = '" + EscapeLiteral(tableName) + @"'",
            logger);
    }

    /// <summary>
    /// The JSON is parsed again here, separately from the check, and changed in place before being
    /// serialised.
    /// </summary>
    private string UpgradeColumn(string columnToUpgrade)
    {
        var serializer = new JsonObjectSerializer();

        var settingsJObject = serializer.Deserialize(columnToUpgrade);

        var upgrader = new RecursiveJsonObjectUpgrader(GetUpgradeTransform());

        upgrader.Upgrade(
            settingsJObject,
            new NullUpgradeMessageLogger());

        return serializer.Serialize(settingsJObject);
    }

    /// <summary>
    /// Private overload taking the raw text. Within this class, the abstract JsonObject version is
    /// reached only through it.
    /// </summary>
    private bool CanUpdateRow(string summary)
    {
        var collector = new JsonObjectSerializer();

        return CanUpdateRow(collector.Deserialize(summary));
    }

    /// <summary>
    /// Doubles single quotes for a T-SQL string literal, so "it's" becomes 'it''s'.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
        return value.EscapeByDoubling(@"'");
    }

    /// <summary>
    /// Accepts and drops every upgrade message.
    /// </summary>
    private class NullUpgradeMessageLogger : IUpgradeMessageLogger
    {
        public void Log(UpgradeMessage message)
        {
        }
    }
}
