/*
 * Immutable records describe each kind of loader a pipeline can have. Those implementing
 * ILoaderSettingSummary describe the loader itself, and those implementing
 * IStagingTableMaterializationSettingSummary describe what it writes to staging. The query and
 * date loaders serve as both, while the table and data-entry loaders have a separate staging
 * shape. A table loader nests one DataSupplierSettingSummary per supplier, and a date loader nests
 * a DateSettingSummary whose calendar hierarchies are regular or fiscal. The column overrides and
 * the global date filter are records shared by several loaders.
 */
using System;
using System.Collections.Generic;
using ObmeDor.SerializationModel;

namespace ObmeDor.SummaryModel
{
    // Summaries of a pipeline's loader and of the staging tables it materializes, built by 048's
    // loader summary providers (Pipelines/Loaders) and the date settings summary provider.

    public record FromDataSourceTableLoaderSettingSummary(
        string DataSourceId,
        string PrimarySourceTableSchema,
        string PrimarySourceTable,
        IReadOnlyList<DataSupplierSettingSummary> DataSupplierSettings,
        IReadOnlyList<ISDataSourceSetting> DataSourceSettings,
        IReadOnlyList<NamedColumnUpdateSettingSummary> OverrideSettings,
        LoaderGlobalDateFilterSettingsSummary GlobalDateFilterSettings)
        : ILoaderSettingSummary;

    /// <summary>
    /// A query loader carries its own filter and parameters and, being also a materialization
    /// summary, needs no separate staging record.
    /// </summary>
    public record FromDataSourceQueryLoaderSettingSummary(
        string DataSourceId,
        string Query,
        IReadOnlyList<ParameterSettingSummary> ParameterSettings,
        IReadOnlyList<ISDataSourceSetting> DataSourceSettings,
        IReadOnlyList<NamedColumnUpdateSettingSummary> OverrideSettings,
        IClauseNodeSettingSummary FilterSettings,
        LoaderGlobalDateFilterSettingsSummary GlobalDateFilterSettings)
        : ILoaderSettingSummary, IStagingTableMaterializationSettingSummary;

    /// <summary>
    /// One supplier of a table loader: it has its own filter, while the column overrides and the
    /// date filter sit on the loader that lists it.
    /// </summary>
    public record DataSupplierSettingSummary(
        string DataSourceId,
        string SourceTableSchema,
        string SourceTable,
        string DataSourceCode,
        IReadOnlyList<ISDataSourceSetting> DataSourceSettings,
        IClauseNodeSettingSummary FilterSettings);

    /// <summary>
    /// The staging form of a supplier, adding the override and global date filter settings that
    /// DataSupplierSettingSummary lacks.
    /// </summary>
    public record DataSupplierMaterializationSettingSummary(
        string DataSourceId,
        string SourceTableSchema,
        string SourceTable,
        string DataSourceCode,
        IReadOnlyList<ISDataSourceSetting> DataSourceSettings,
        IReadOnlyList<NamedColumnUpdateSettingSummary> OverrideSettings,
        IClauseNodeSettingSummary FilterSettings,
        LoaderGlobalDateFilterSettingsSummary GlobalDateFilterSettings)
        : IStagingTableMaterializationSettingSummary;

    /// <summary>
    /// Entered data is summarized by its row count and a hash rather than by its rows; the staging
    /// form below holds the same two values.
    /// </summary>
    public record FromDataEntryLoaderSettingSummary(int RowCount, string DataHash) : ILoaderSettingSummary;

    public record FromDataEntryLoaderMaterializationSettingSummary(int RowCount, string DataHash)
        : IStagingTableMaterializationSettingSummary;

    public record FromDateSettingsLoaderSettingSummary(
        DateSettingSummary DateSettings,
        IReadOnlyList<NamedColumnUpdateSettingSummary> OverrideSettings,
        string TimeZoneId)
        : ILoaderSettingSummary, IStagingTableMaterializationSettingSummary;

    /// <summary>
    /// Only the id of the pipeline it reads from is kept.
    /// </summary>
    public record FromPipelineLoaderSettingSummary(Guid SourcePipelineId) : ILoaderSettingSummary;

    /// <summary>A source column renamed by the loader's override settings.</summary>
    public record NamedColumnUpdateSettingSummary(string ColumnName, string DatabaseName);

    /// <summary>The global date filter as it applies to a loader; dates as yyyy-MM-dd, null when open.</summary>
    public record LoaderGlobalDateFilterSettingsSummary(
        string DateColumn,
        bool Enabled,
        bool IsDeriveFromRelationshipsEnabled,
        string StartDate,
        string EndDate);

    public record DateSettingSummary(
        string FirstDay,
        string LastDay,
        string DateFormatString,
        IReadOnlyList<ICalendarHierarchySummary> CalendarHierarchies);

    public record RegularCalendarHierarchySettingSummary(string FirstDayOfWeek, string TimePeriods)
        : ICalendarHierarchySummary;

    public record FiscalCalendarHierarchySettingSummary(
        string FirstDayOfWeek,
        string CalendarStartDay,
        string CalendarStartMonth,
        string WeekPattern,
        string YearNamingConvention,
        string TimePeriods)
        : ICalendarHierarchySummary;
}
