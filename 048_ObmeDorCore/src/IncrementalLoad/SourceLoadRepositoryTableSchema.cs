/*
 * Declares the column names and SQL types for the source load state table and generates its
 * schema. The three range columns (materialized from, materialized to and deletes captured to) are
 * strings of 4000 characters. The settings and full load reason columns carry no length.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.IncrementalLoad;

public static class SourceLoadRepositoryTableSchema
{
    internal const string MaterializedFrom = nameof(MaterializedFrom);

    internal static readonly SqlDataType MaterializedFromDataType = new SqlStringDataType(4000);

    internal const string MaterializedTo = nameof(MaterializedTo);

    internal static readonly SqlDataType MaterializedToDataType = new SqlStringDataType(4000);

    internal const string DeletesCapturedTo = nameof(DeletesCapturedTo);

    internal static readonly SqlDataType DeletesCapturedToDataType = new SqlStringDataType(4000);

    internal const string LoaderSettingsColumn = "LoaderSettings";

    internal const string FullLoadReasonColumn = "FullLoadReason";

    internal const string IncrementalSettingsColumn = "IncrementalSettings";

    /// <summary>
    /// These 4000 lengths repeat the ones in the data type fields above. Changing one without the
    /// other would make the schema and the declared types disagree.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema = TableStateRepositorySchema.GenerateTableSchema(new PropertyColumn[]
    {
        new PropertyColumn(MaterializedFrom, 4000),
        new PropertyColumn(MaterializedTo, 4000),
        new PropertyColumn(DeletesCapturedTo, 4000),
        new PropertyColumn(LoaderSettingsColumn, null),
        new PropertyColumn(FullLoadReasonColumn, null),
        new PropertyColumn(IncrementalSettingsColumn, null)
    });
}
