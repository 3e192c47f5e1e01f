/*
 * Defines the PreviewTables state table, giving its id and a schema generated with LoaderSettings
 * and PreviewSize property columns, neither with a length.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad;

public static class PreviewTablesRepositorySchema
{
    public static readonly PelvazoTableId TableId = new PelvazoTableId("PreviewTables");

    /// <summary>
    /// The constants declared below can be used here because const values are fixed at compile
    /// time.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema = TableStateRepositorySchema.GenerateTableSchema(new PropertyColumn[]
    {
            new PropertyColumn(LoaderSettingsColumn, null),
            new PropertyColumn(PreviewSizeColumn, null),
    });
    
    internal const string LoaderSettingsColumn = "LoaderSettings";

    internal const string PreviewSizeColumn = "PreviewSize";
}
