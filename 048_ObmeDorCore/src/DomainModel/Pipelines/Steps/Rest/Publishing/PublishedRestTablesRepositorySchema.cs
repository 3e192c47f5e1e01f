/*
 * Sets out the column names, SQL types and column layout of the warehouse table of published REST
 * table records. The repository reads these to find row values, build key constraints and generate
 * inserts, so its reads and writes share one set of names and types.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

/// <summary>
/// The schema for the PublishedRestTables repository - that is, a map from pipeline and step ID to table ID for results.
/// </summary>
public static class PublishedRestTablesRepositorySchema
{
    public const string PipelineIdColumn = "PipelineId";
    public const string StepIdColumn = "StepId";
    public const string TableIdColumn = "TableId";

    public const string SerializedSummaryColumn = "SerializedSummary";

    public static readonly PelvazoTableId TableId = new("PublishedRestTables");

    // Constants for the table definition
    private const int ShortPropertyLength = 150;

    public static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
    public static readonly SqlDataType StepIdDataType = SqlStringDataType.Guid;
    /// <summary>
    /// Physical table names longer than ShortPropertyLength, 150 characters, do not fit this
    /// column.
    /// </summary>
    public static readonly SqlDataType TableIdDataType = new SqlStringDataType(ShortPropertyLength);
    /// <summary>
    /// Max length lets a serialized settings summary of any size be stored.
    /// </summary>
    public static readonly SqlDataType SerializedSummaryDataType = SqlStringDataType.Max;

    /// <summary>
    /// The two id columns come first and are the only columns whose first flag is true.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema = new(
        new[]
        {
            new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, true, false),
            new WarehouseTableColumn(StepIdColumn, StepIdDataType, true, false),
            new WarehouseTableColumn(TableIdColumn, TableIdDataType, false, false),
            new WarehouseTableColumn(SerializedSummaryColumn, SerializedSummaryDataType, false, false),
        }
    );
}
