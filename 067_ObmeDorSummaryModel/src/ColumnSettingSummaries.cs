using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    // Summaries of a transform's column settings, built by the column summary providers of 048
    // (Transforms/Helpers); each holds the names and ids the warehouse tables depend on.

    /// <summary>A column a transform creates: its database name and output column id.</summary>
    public record CreatingOutputColumnSettingSummary(string Name, string OutputColumnId);

    /// <summary>A column a transform updates: the name it depends on and its output column id.</summary>
    public record UpdatingOutputColumnSettingSummary(string NameDependency, string OutputColumnId);

    public record MappingColumnSettingSummary(UpdatingOutputColumnSettingSummary Column);

    public record SqlColumnSettingSummary(UpdatingOutputColumnSettingSummary Column);

    public record AggregationColumnSettingSummary(string ColumnAggregationType, UpdatingOutputColumnSettingSummary Column);

    public record PrimaryKeyAggregationColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record RowCountAggregationColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record MappedCommonOutputColumnSettingSummary(string Name, string OutputColumnId);

    public record UnpivotColumnSettingSummary(string InputColumnId, string MeasureColumnId, string PivotKeyValue, string MeasureColumnName);

    public record UnpivotPivotColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record UnpivotMeasureColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record UnpivotPassThroughColumnSettingSummary(UpdatingOutputColumnSettingSummary Column);

    public record BothSideUnionMappingSettingSummary(string InColumnId, string UnionColumnId, UpdatingOutputColumnSettingSummary Column)
        : IUnionMappingSettingSummary;

    public record HostSideUnionMappingSettingSummary(string InColumnId, UpdatingOutputColumnSettingSummary Column)
        : IUnionMappingSettingSummary;

    public record UnionSideSettingSummary(string UnionColumnId, CreatingOutputColumnSettingSummary Column)
        : IUnionMappingSettingSummary;

    /// <summary>A parameter as a setting used it: its name and resolved value (null when unknown).</summary>
    public record ParameterSettingSummary(string Name, string Value);
}
