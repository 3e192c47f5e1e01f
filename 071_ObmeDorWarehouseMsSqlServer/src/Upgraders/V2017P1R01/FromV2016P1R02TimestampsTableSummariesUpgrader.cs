/*
 * Works on every row of [Pelvazo].[DataSourceTimestamps] with a non-null Timestamp. It parses the
 * LoaderSettings JSON, runs FromV2016P1R02LoaderSummariesUpgrader over it through
 * RecursiveJsonObjectUpgrader, and writes the reserialised text back with one UPDATE keyed on
 * Schema and Table. Rows are read with the warehouse command executor and written with the
 * database query executor. The row set is copied to an array before any write. Upgrade messages
 * are discarded, and every selected row is rewritten even when nothing changes.
 */
using System;
using System.Linq;
using Serilog;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R01;

public class FromV2016P1R02TimestampsTableSummariesUpgrader : IWarehouseUpgrader
{
    /// <summary>
    /// These names are shared by the SELECT, the ordinal lookups and the UPDATE, so a renamed
    /// column needs changing only here.
    /// </summary>
    private static string LoaderSettingsColumn { get { return "LoaderSettings"; } }
    private static string SchemaColumn { get { return "Schema"; } }
    private static string TableColumn { get { return "Table"; } }

    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        var timestampsTable = GetStagingTablesForDataSourceTableLoader(executorContext.WarehouseCommandExecutor);

        foreach (var row in timestampsTable.Rows.ToArray())
        {
            UpdateLoaderSummary(
                executorContext.DatabaseQueryExecutor,
                row,
                timestampsTable.Schema,
                logger);
        }
    }

    private static IDataTable GetStagingTablesForDataSourceTableLoader(
        IWarehouseCommandExecutor executor)
    {
        // Produces "SELECT [Schema], [Table], [LoaderSettings] FROM
        // [Pelvazo].[DataSourceTimestamps]", then a CRLF and the WHERE clause.
        return executor.ExecuteTableQuery(new QTextQuery("SELECT [" + SchemaColumn + "], [" + TableColumn + "], [" + LoaderSettingsColumn + "] FROM [Pelvazo].[DataSourceTimestamps]" + "\r\n" +
                                                         @"WHERE [Timestamp] IS NOT NULL"), default);
    }

    private static void UpdateLoaderSummary(
        IDatabaseQueryExecutor executor,
        IDataRow row,
        IDataTableSchema schema,
        ILogger logger)
    {
        var serialisedLoaderSumary = (string)row[schema.Ordinal(LoaderSettingsColumn)];
        var tableSchema = (string)row[schema.Ordinal(SchemaColumn)];
        var tableName = (string)row[schema.Ordinal(TableColumn)];

        var newSummary = UpgradeSummary(serialisedLoaderSumary);

        // The WHERE clause matches every row with this Schema and Table pair, and all three values
        // are escaped as string literals.
        executor.ExecuteNonQuery(
            "UPDATE [Pelvazo].[DataSourceTimestamps]\r\nSET [" + LoaderSettingsColumn + "] = '" + EscapeLiteral(newSummary) + "'\r\n"
            + "WHERE [" + SchemaColumn + "] = '" + EscapeLiteral(tableSchema) + "' AND [" + TableColumn + "] = '" + EscapeLiteral(tableName) + "'",
            logger);
    }

    private static string UpgradeSummary(string summary)
    {
        // One serializer both parses and writes back; the upgrader's result is not used, so its
        // changes land in settingsJObject itself.
        var serializer = new JsonObjectSerializer();
        var settingsJObject = serializer.Deserialize(summary);

        var upgrader = new RecursiveJsonObjectUpgrader(new FromV2016P1R02LoaderSummariesUpgrader());
        upgrader.Upgrade(settingsJObject, new NullUpgradeMessageLogger());

        return serializer.Serialize(settingsJObject);
    }

    #region Helper Methods

    private static string EscapeLiteral(string value)
    {
        return value.EscapeByDoubling(@"'");
    }

    /// <summary>
    /// Drops every message, giving the upgrader a logger that produces no output.
    /// </summary>
    private class NullUpgradeMessageLogger : IUpgradeMessageLogger
    {
        public void Log(UpgradeMessage message)
        {
        }
    }

    #endregion

    public Version FromVersion
    {
        get { return WarehouseVersion.V2016P1R02; }
    }
}
