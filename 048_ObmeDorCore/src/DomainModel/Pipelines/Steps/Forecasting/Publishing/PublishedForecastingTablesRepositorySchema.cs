using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;

/// <summary>
///     Describes the schema of PublishedForecastingTables table.
/// </summary>
public static class PublishedForecastingTablesRepositorySchema {

    /// <summary>
    ///     The table id.
    /// </summary>
    public static readonly PelvazoTableId TableId = new("PublishedForecastingTables");
    
    /// <summary>
    /// Pipeline ids use the Guid string type, the same type as step ids.
    /// </summary>
    public static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
    
    /// <summary>
    ///     Pipeline Id column
    /// </summary>
    public const string PipelineIdColumn = nameof(PublishedForecastingTable.PipelineId);
    
    /// <summary>
    /// Column names come from nameof on PublishedForecastingTable, so renaming a record property
    /// also renames its column.
    /// </summary>
    public static readonly SqlDataType StepIdDataType = SqlStringDataType.Guid;
    /// <summary>
    ///     Step Id column
    /// </summary>
    public const string StepIdColumn = nameof(PublishedForecastingTable.StepId);

    /// <summary>
    /// Table id values must fit in 150 characters, since this constant sets the width of the table
    /// id column.
    /// </summary>
    private const int ShortPropertyLength = 150;
    
    public static readonly SqlDataType TableIdDataType =
        new SqlStringDataType(ShortPropertyLength);

    /// <summary>
    ///     Table Id column
    /// </summary>
    public const string TableIdColumn = nameof(PublishedForecastingTable.TableId);

    /// <summary>
    ///     The table schema.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema =
        new([
            new(PipelineIdColumn, PipelineIdDataType, true, false, null, Collation.BinarySort),
            new(StepIdColumn, StepIdDataType, true, false, null, Collation.BinarySort),
            new(TableIdColumn, TableIdDataType, false, false, null, Collation.BinarySort),
        ]);
}
