/*
 * For one table and JSON column, reads Schema, Table and the column from every row, then either
 * rewrites or deletes each row. The injected judge decides on the parsed JSON. If it approves, the
 * injected transform is applied through RecursiveJsonObjectUpgrader and the reserialised text
 * replaces the column; otherwise the row is deleted. Both paths match rows by Schema and Table.
 * Each upgraded row's JSON is parsed twice, once for the decision and once for the upgrade.
 */
using System.Collections.Concurrent;
using System.Linq;
using Serilog;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

public class FromV2017P1R01TableUpgrader : IFromV2017P1R01TableUpgrader
{
    private readonly IFromV2017P1R01CanUpgradeJudge _canUpgradeJudge;
    private readonly IFromV2017P1R01UpgradeTransform _upgradeTransform;

    private const string SchemaColumn = "Schema";
    private const string TableColumn = "Table";

    public FromV2017P1R01TableUpgrader(
        IFromV2017P1R01CanUpgradeJudge canUpgradeJudge, 
        IFromV2017P1R01UpgradeTransform upgradeTransform)
    {
        _canUpgradeJudge = canUpgradeJudge;
        _upgradeTransform = upgradeTransform;
    }

    public void Upgrade(
        IDatabaseQueryExecutor executor,
        FromV2017P1R01TableAndColumn fromV2017P1R01TableToUpdate, 
        ILogger logger)
    {
        // There is no WHERE clause, so every row of the table is judged.
        var stagingTablesDtett = GetStagingTablesForPreviewTables(executor, fromV2017P1R01TableToUpdate, logger);

        // The rows are copied into an array before any row of the same table is updated or
        // deleted.
        foreach (var row in stagingTablesDtett.Rows.ToArray())
        {
            UpdateLoaderSummary(
                executor,
                row,
                stagingTablesDtett.Schema, 
                fromV2017P1R01TableToUpdate,
                logger);
        }
    }

    private static IDatabaseDataTable GetStagingTablesForPreviewTables(
        IDatabaseQueryExecutor executor,
        FromV2017P1R01TableAndColumn fromV2017P1R01TableToUpdate, 
        ILogger logger)
    {
        // Example text: "SELECT [Schema], [Table], [LoaderSettings] FROM
        // [Pelvazo].[PreviewTables]". Table is not bracketed here, so it must arrive bracketed.
        return executor.ExecuteTableQuery(
            @"
SELECT [Schema], [Table], [" + fromV2017P1R01TableToUpdate.Column + @"] 
FROM " + fromV2017P1R01TableToUpdate.Table, logger);
    }

    private void UpdateLoaderSummary(
        IDatabaseQueryExecutor executor,
        IDataRow row,
        IDataTableSchema schema,
        FromV2017P1R01TableAndColumn fromV2017P1R01TableToUpdate, 
        ILogger logger)
    {
        var hashSummary = (string) row[schema.Ordinal(fromV2017P1R01TableToUpdate.Column)];
        var tableSchema = (string) row[schema.Ordinal(SchemaColumn)];
        var tableName = (string) row[schema.Ordinal(TableColumn)];

        // With FromV2017P1R01CanUpgradeJudge and FromV2017P1R01UpgradeTransform, a summary whose
        // DataSourceSettings.$values is empty is kept and given the new collection shape. A
        // summary with any data source setting, or with no such array, causes the whole row to be
        // deleted.
        if (CanUpdateRow(hashSummary))
            UpdatePreviewTablesRow(executor, tableSchema, tableName, UpgradeSummary(hashSummary), fromV2017P1R01TableToUpdate, logger);
        else
            DeletePreviewTablesRow(executor, tableSchema, tableName, fromV2017P1R01TableToUpdate, logger);
    }

    private static void UpdatePreviewTablesRow(IDatabaseQueryExecutor executor, string tableSchema, string tableName, 
        string newSummary, FromV2017P1R01TableAndColumn fromV2017P1R01TableToUpdate, ILogger logger)
    {
        // Every row with this Schema and Table pair receives the new text. Only the values are
        // escaped, not the table or column names.
        executor.ExecuteNonQuery(
            @"UPDATE " + fromV2017P1R01TableToUpdate.Table + @"
SET [" + fromV2017P1R01TableToUpdate.Column + @"] = '" + EscapeLiteral(newSummary) + @"'
WHERE [Schema] = '" + EscapeLiteral(tableSchema) + @"' AND [Table] = '" + EscapeLiteral(tableName) + "'", logger);
    }

    private static void DeletePreviewTablesRow(IDatabaseQueryExecutor executor, string tableSchema, string tableName,
        FromV2017P1R01TableAndColumn fromV2017P1R01TableToUpdate, ILogger logger)
    {
        // Removes every row with this Schema and Table pair.
        executor.ExecuteNonQuery(
            @"DELETE FROM " + fromV2017P1R01TableToUpdate.Table + @"
WHERE [Schema] = '" + EscapeLiteral(tableSchema) + @"' AND [Table] = '" + EscapeLiteral(tableName) + "'", logger);
    }

    private string UpgradeSummary(string summary)
    {
        var serializer = new JsonObjectSerializer();

        var settingsJObject = serializer.Deserialize(summary);

        // The transform is passed as IJObjectUpgradeTransform, which
        // FromV2017P1R01UpgradeTransform implements alongside IFromV2017P1R01UpgradeTransform.
        var upgrader = new RecursiveJsonObjectUpgrader((IJObjectUpgradeTransform)_upgradeTransform);

        // The upgrade changes settingsJObject itself, which is then serialised; its messages go to
        // NullUpgradeMessageLogger.
        upgrader.Upgrade(
            settingsJObject,
            new NullUpgradeMessageLogger());

        return serializer.Serialize(settingsJObject);
    }

    /// <summary>
    /// Parses the text separately from UpgradeSummary, so the judge sees the JSON before any
    /// transform.
    /// </summary>
    private bool CanUpdateRow(string summary)
    {
        var collector = new JsonObjectSerializer();

        return _canUpgradeJudge.CanUpgrade(collector.Deserialize(summary));
    }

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
