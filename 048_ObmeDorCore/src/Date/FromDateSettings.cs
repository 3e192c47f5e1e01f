/*
 * Produces the date dimension for a pipeline: a table schema and streamed rows taken from
 * DateSettings, and the analytics overrides that describe its hierarchies and attributes. The
 * settings' StorageEngine picks one of two column styles, chosen in both places within a single
 * call. Parquet uses ordered level columns whose attributes sort by an order column. Any other
 * engine uses captioned columns with per-culture caption columns. The single-argument
 * SourceAnalytics also disables the measure group, every column's measure, and the attributes of
 * columns that are neither levels nor the date key.
 */
using Autofac.AttributeExtensions;
using NodaTime;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Date;

/// <summary>
/// Beyond the converter set once in the constructor there is no per-call state, so one shared
/// instance serves every call.
/// </summary>
[SingleInstance]
public class FromDateSettings
{
    private readonly ICalendarToHierarchyIdConverter hierarchyIdConverter;
    
    public FromDateSettings(ICalendarToHierarchyIdConverter calendarToHierarchyIdConverter)
    {
        hierarchyIdConverter = calendarToHierarchyIdConverter;
    }
    
    public IPipelineTableSchema SourceGenerateSchema(DateSettings dateSettings)
    {
        return new PipelineTableSchema(dateSettings.GetColumns());
    }

    public IStreamDataTable FetchData(DateSettings dateSettings, DateTimeZone timeZone)
    {
        // The same schema instance is passed to GetRows and to the returned table, so the rows and
        // the table share one column set.
        var streamDataTableSchema = new StreamDataTableSchema(SourceGenerateSchema(dateSettings).Columns);
        var streamReadResults = dateSettings.GetRows(streamDataTableSchema, timeZone);
        var streamDataTable = new StreamDataTable(streamDataTableSchema, streamReadResults);
        return streamDataTable;
    }

    public AnalyticsOverrides SourceAnalytics(DateSettings dateSettings)
    {
        // Passing false turns the measure group off, whereas the two-argument overload leaves it
        // null.
        var analytics = CreateSourceAnalytics(dateSettings, dateSettings.CalendarHierarchies, false);
        analytics = WithDisabledMeasuresAndNonLevelAttributes(dateSettings, analytics);

        return analytics;
    }

    private static AnalyticsOverrides WithDisabledMeasuresAndNonLevelAttributes(DateSettings dateSettings, AnalyticsOverrides analyticsOverrides)
    {
        // These are the columns that stay enabled as attributes: every level column plus the date
        // key.
        var levelAndDateKeyColumns = dateSettings.AllLevelColumns(true).Append(dateSettings.DateKeyColumn);
        var allColumns = dateSettings.GetColumns().ToList();
        // Except is a set difference, so any duplicate non-level columns collapse to one entry.
        var notLevelColumns = allColumns.Except(levelAndDateKeyColumns);

        // Every column, levels included, gets a disabled measure; with columns Year, Month,
        // DateKey and X, all four lose their measure but only X loses its attribute.
        analyticsOverrides = WithDisabledMeasures(analyticsOverrides, allColumns);
        analyticsOverrides = WithDisabledAttributes(analyticsOverrides, notLevelColumns);
        return analyticsOverrides;
    }
    
    /// <summary>
    /// Uses the caller's hierarchies, leaves enableMeasureGroup null and disables nothing.
    /// </summary>
    public AnalyticsOverrides SourceAnalytics(DateSettings settings, IReadOnlyList<CalendarHierarchy> calendarHierarchies) => CreateSourceAnalytics(settings, calendarHierarchies);

    private AnalyticsOverrides CreateSourceAnalytics(DateSettings settings, IReadOnlyList<CalendarHierarchy> calendarHierarchies, bool? enableMeasureGroup = null)
    {
        var sourceAnalytics = new AnalyticsOverrides(
            dimensionType: AnalyticsDimensionType.Date,
            enabled: true,
            enableMeasureGroup: enableMeasureGroup,
            dimensions: Array.Empty<AttributeAnalyticsOverrides>(),
            measures: Array.Empty<MeasureAnalyticsOverrides>(),
            hierarchies: Array.Empty<HierarchyAnalyticsOverrides>());

        // The hierarchy list and the attribute list must use the same column style, so both
        // branches test the same StorageEngine condition.
        sourceAnalytics = sourceAnalytics.WithHierarchies(settings.StorageEngine == StorageEngine.Parquet
            ? CreateOrderedHierarchyAnalytics(calendarHierarchies, settings)
            : CreateCaptionedHierarchyAnalytics(calendarHierarchies));

        sourceAnalytics = settings.StorageEngine == StorageEngine.Parquet
            ? WithOrderedSourceAnalytics(settings, calendarHierarchies, sourceAnalytics)
            : WithCaptionedSourceAnalytics(settings, calendarHierarchies, sourceAnalytics);

        return sourceAnalytics;
    }

    private IEnumerable<HierarchyAnalyticsOverrides> CreateOrderedHierarchyAnalytics(
        IReadOnlyList<CalendarHierarchy> calendarHierarchies, DateSettings settings)
    {
        // The iterator is lazy, so converter IDs are generated only when WithHierarchies
        // enumerates the result.
        foreach (var hier in calendarHierarchies)
        {
            // Level names use the first culture. The date level is appended only when TimePeriods
            // has the Date flag; otherwise the null is dropped, so Year, Month becomes Year,
            // Month, Date only with the flag.
            var levelColumnNames = hier.OrderedLevelColumns(settings.Cultures.First(), 255)
                .Append(hier.TimePeriods.HasFlag(TimePeriods.Date)
                    ? new OrderedDateColumn(255)
                    : null)
                .NotNull()
                .Select(level => level.Name)
                .ToList();

            // The hierarchy ID comes from the converter applied to the hierarchy's Id, and the
            // caption from its calendar name.
            yield return new HierarchyAnalyticsOverrides(
                hierarchyIdConverter.Generate(hier.Id),
                new LocalizableString(hier.CalendarName),
            LocalizableString.Empty, true,
                levelColumnNames);
        }
    }

    private IEnumerable<HierarchyAnalyticsOverrides> CreateCaptionedHierarchyAnalytics(
        IEnumerable<CalendarHierarchy> calendarHierarchies)
    {
        foreach (var hier in calendarHierarchies)
        {
            // Follows the same pattern as the ordered version, but captioned columns need no
            // culture.
            var levelColumnNames = hier.CaptionedLevelColumns
                .Append(hier.TimePeriods.HasFlag(TimePeriods.Date)
                    ? new CaptionedDateColumn()
                    : null)
                .NotNull()
                .Select(level => level.Name)
                .ToList();

            yield return new HierarchyAnalyticsOverrides(
                hierarchyIdConverter.Generate(hier.Id),
                new LocalizableString(hier.CalendarName),
                LocalizableString.Empty, true,
                levelColumnNames);
        }
    }
    
    private static AnalyticsOverrides WithOrderedSourceAnalytics(
        DateSettings settings,
        IReadOnlyList<CalendarHierarchy> calendarHierarchies,
        AnalyticsOverrides analytics)
    {
        foreach (var hier in calendarHierarchies)
        {
            // Fiscal hierarchies map reporting types through the fiscal mapper, and all others
            // through the standard one.
            var mapper = CreateColumnTypeMapper(hier.Type == CalendarType.Fiscal);
            foreach (var level in hier.OrderedLevelColumns(settings.Cultures.First(), 255))
            {
                analytics = analytics.WithAttribute(GenerateOrderedAttributeAnalytics(level, mapper));
            }
        }
            
        // The date column is added once, whatever the hierarchies or their TimePeriods flags, and
        // it always uses the standard calendar mapper.
        var dateColumn = new OrderedDateColumn(255);
        var mapperDate = new CalendarColumnTypeMapper();
            
        analytics = analytics.WithAttribute(GenerateOrderedAttributeAnalytics(dateColumn, mapperDate));
            
        // A second attribute is keyed by the date column's ordered-column name, marked as a Level
        // with the same reporting type.
        var dateAttribute = AttributeAnalyticsOverrides.CreateDefault(dateColumn.OrderedColumnName()) with
        {
            ReportingType = mapperDate.GetReportingType(dateColumn.CalendarColumnType),
                
            AttributeDisplayType = AttributeDisplayType.Level
        };

        analytics = analytics.WithAttribute(dateAttribute);

        return analytics;
    }
    
    private static AnalyticsOverrides WithCaptionedSourceAnalytics(
        DateSettings settings,
        IReadOnlyList<CalendarHierarchy> calendarHierarchies,
        AnalyticsOverrides analytics)
    {
        foreach (var hier in calendarHierarchies)
        {
            var mapper = CreateColumnTypeMapper(hier.Type == CalendarType.Fiscal);
            // The list is materialized so that After can search it for each level.
            var hierLevels = hier.CaptionedLevelColumns.ToList();

            foreach (var level in hierLevels)
            {
                // Each level is linked to the level after it in its hierarchy; for Year, Quarter,
                // Month, Year links to Quarter, Quarter to Month, and Month to nothing.
                analytics = analytics.WithAttribute(GenerateCaptionedAttributeAnalytics(settings, level, mapper,
                    hierLevels.After(level).FirstOrDefault().Safe(c => new LocalColumnReference(c.Column))));
            }
        }

        var dateColumn = new CaptionedDateColumn();
        var mapperDate = new CalendarColumnTypeMapper();

        // The date attribute has no following level.
        analytics = analytics.WithAttribute(GenerateCaptionedAttributeAnalytics(settings, dateColumn, mapperDate,
            null));
        
        return analytics;
    }

    /// <summary>
    /// Aggregate threads the overrides through each column in turn, adding one disabled measure per
    /// column name.
    /// </summary>
    private static AnalyticsOverrides WithDisabledMeasures(AnalyticsOverrides analyticsOverrides,
        IEnumerable<IColumn> columns) =>
        columns.Aggregate(analyticsOverrides,
            (a, c) => a.WithMeasure(new MeasureAnalyticsOverrides(c.Name.Database, false)));

    private static AnalyticsOverrides WithDisabledAttributes(AnalyticsOverrides analyticsOverrides,
        IEnumerable<IColumn> columns) =>
        columns.Aggregate(analyticsOverrides,
            (a, c) =>
                a.WithAttribute(AttributeAnalyticsOverrides.CreateDefault(c.Name.Database) with { Enabled = false }));

    private static AttributeAnalyticsOverrides GenerateCaptionedAttributeAnalytics(DateSettings dateSettings,
        ICaptionedColumn column, ICalendarColumnTypeMapper mapper, ILocalColumnReference? nextLevel)
    {
        // Yields one caption per culture, in the order of the settings' cultures.
        var captions = GetCaptions(dateSettings, column).ToList();

        // Looks for LCID 1033; if no culture has it, NameColumn ends up null.
        var captionColumnEnglish = captions.Where(c => c.cultureId == 1033).Select(c => c.caption).FirstOrDefault();

        // ToDictionary throws if two cultures share an LCID, and PropertyOf is set only while the
        // RelativeCalendarLevelAttributes switch is enabled.
        var override2 = AttributeAnalyticsOverrides.CreateDefault(column.Name) with
        {
            ReportingType = mapper.GetReportingType(column.CalendarColumnType),
            CaptionColumns = captions.ToDictionary(c => c.cultureId, c => c.caption),
            NameColumn = captionColumnEnglish,
            PropertyOf = ModellerCoreSwitch.RelativeCalendarLevelAttributes.Enabled ? nextLevel : null
        };
        return override2;
    }

    private static AttributeAnalyticsOverrides GenerateOrderedAttributeAnalytics(IOrderedColumn column,
        ICalendarColumnTypeMapper mapper) =>
        AttributeAnalyticsOverrides.CreateDefault(column.Name) with
        {
            ReportingType = mapper.GetReportingType(column.CalendarColumnType),
            OrderByAttribute = new LocalColumnReference(column.OrderColumn()),
        };

    private static ICalendarColumnTypeMapper CreateColumnTypeMapper(bool isFiscal) =>
        isFiscal switch
        {
            false => new CalendarColumnTypeMapper(),
            true => new FiscalCalendarColumnTypeMapper(),
        };

    private static IEnumerable<(int cultureId, string caption)> GetCaptions(DateSettings dateSettings,
        ICaptionedColumn? captionedColumn)
    {
        // A null column yields an empty sequence instead of throwing.
        if (captionedColumn != null)
        {
            foreach (var culture in dateSettings.Cultures)
            {
                yield return (culture.LCID, captionedColumn.CaptionName(culture));
            }
        }
    }
}
