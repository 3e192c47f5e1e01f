/*
 * Each warehouse transform's summary implements IWarehouseTransformSettingSummary, so a pipeline
 * summary can hold any transform through one type, while nested records carry per-column detail.
 * The history group splits into a tracking summary and three reporting summaries. The tracking
 * summary is built from the column kinds it updates and from the revision, start, end, is-current
 * and duration columns it creates. The reporting summaries reuse the revision date, compensating
 * and snapshot settings. SqlStatementSettingSummary is both nested in the SQL transform's summary
 * and an ILoaderSettingSummary in its own right.
 */
using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    // One summary record per warehouse transform kind, built by the transform summary providers of
    // 048 (Transforms/Settings).

    public record AggregateSettingSummary(
        IReadOnlyList<AggregationColumnSettingSummary> ColumnSettings,
        PrimaryKeyAggregationColumnSettingSummary PrimaryKeySettings,
        RowCountAggregationColumnSettingSummary RowCountSettings)
        : IWarehouseTransformSettingSummary;

    public record CalculationTransformSettingSummary(IReadOnlyList<ICalculationSettingSummary> ColumnSettings)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// Names the one output column the rules fill, both by id and by name.
    /// </summary>
    public record ClassificationTransformSettingSummary(string OutputColumnId, string ColumnName, IReadOnlyList<ClassificationRuleSummary> Rules)
        : IWarehouseTransformSettingSummary;

    public record ColumnMappingTransformSettingSummary(IReadOnlyList<MappingColumnSettingSummary> ColumnSettings)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// Mapped columns come with their settings; the missing ones are listed by name only.
    /// </summary>
    public record CommonOutputTransformSettingSummary(IReadOnlyList<MappedCommonOutputColumnSettingSummary> ColumnSettings, IReadOnlyList<string> MissingColumns)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// The filter is a clause tree root, the same shape the loaders use for their filters.
    /// </summary>
    public record FilterSettingSummary(IClauseNodeSettingSummary Filter)
        : IWarehouseTransformSettingSummary;

    public record ForecastingTransformSettingsSummary(string InputTimeColumn, string ValueColumn)
        : IWarehouseTransformSettingSummary;

    public record LookupTransformSettingSummary(IReadOnlyList<LookupSettingSummary> ColumnSettings)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// RestEndpointType names the endpoint kind as a string; Configuration holds the matching
    /// record from the REST summaries.
    /// </summary>
    public record RestTransformSettingSummary(string RestEndpointType, IRestSettingsConfigurationSummary Configuration)
        : IWarehouseTransformSettingSummary;

    public record SqlStatementSettingsSettingSummary(
        IReadOnlyList<SqlColumnSettingSummary> ColumnSettings,
        IReadOnlyList<ParameterSettingSummary> Parameters,
        SqlStatementSettingSummary SqlStatement)
        : IWarehouseTransformSettingSummary;

    public record SqlStatementSettingSummary(string Statement, IReadOnlyList<string> Tokens) : ILoaderSettingSummary;

    public record UnionSettingSummary(IReadOnlyList<IUnionMappingSettingSummary> ColumnSettings, string UnionPipelineId)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// An unmap transform has no settings, so its summary has no members.
    /// </summary>
    public record UnmapTransformSettingSummary() : IWarehouseTransformSettingSummary;

    public record UnpivotSettingSummary(
        IReadOnlyList<UnpivotColumnSettingSummary> UnpivotColumnSettings,
        UnpivotPivotColumnSettingSummary PivotColumnSettings,
        IReadOnlyList<UnpivotMeasureColumnSettingSummary> MeasureColumnSettings,
        IReadOnlyList<UnpivotPassThroughColumnSettingSummary> PassThroughColumnSettings)
        : IWarehouseTransformSettingSummary;

    // History

    public record HistorySettingSummary(
        IReadOnlyList<HistoryTrackingColumnSettingSummary> ColumnTrackingTypes,
        HistoryRevisionColumnSettingSummary RevisionColumn,
        HistoryRevisionStartColumnSettingSummary RevisionStartColumn,
        HistoryRevisionEndColumnSettingSummary RevisionEndColumn,
        HistoryIsCurrentColumnSettingSummary IsCurrentColumn,
        HistoryDurationColumnSettingSummary DurationColumn)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// A tracking column updates an existing column, while each revision record below creates a new
    /// output column.
    /// </summary>
    public record HistoryTrackingColumnSettingSummary(string ColumnTrackingType, UpdatingOutputColumnSettingSummary Column);

    public record HistoryRevisionColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record HistoryRevisionStartColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record HistoryRevisionEndColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record HistoryIsCurrentColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record HistoryDurationColumnSettingSummary(CreatingOutputColumnSettingSummary Column);

    public record HistorySCDReportingSettingsSummary(HistoryRevisionDateSettingsSummary RevisionDate)
        : IWarehouseTransformSettingSummary;

    /// <summary>
    /// Compensating reporting pairs the compensating column settings with the revision date
    /// settings that SCD reporting uses alone.
    /// </summary>
    public record HistoryCompensatingReportingSettingsSummary(
        HistoryCompensatingSettingsSummary CompensatingColumnSettings,
        HistoryRevisionDateSettingsSummary RevisionDate)
        : IWarehouseTransformSettingSummary;

    public record HistorySnapshottingReportingSettingsSummary(HistorySnapshottingSettingsSummary SnapshotDateColumnSettings)
        : IWarehouseTransformSettingSummary;

    public record HistoryCompensatingSettingsSummary(CreatingOutputColumnSettingSummary Column, IReadOnlyList<string> SumMeasures);

    /// <summary>
    /// For revision dates only the time zone parameter is summarized.
    /// </summary>
    public record HistoryRevisionDateSettingsSummary(ParameterSettingSummary TimeZone);

    /// <summary>
    /// Snapshot reporting has its own date range and time zone parameter instead of the revision
    /// date settings.
    /// </summary>
    public record HistorySnapshottingSettingsSummary(
        CreatingOutputColumnSettingSummary Column,
        HistoryDateSettingsSummary DateSettings,
        ParameterSettingSummary TimeZone);

    /// <summary>First and last day of the snapshot dates, as yyyy-MM-dd.</summary>
    public record HistoryDateSettingsSummary(string FirstDay, string LastDay);
}
