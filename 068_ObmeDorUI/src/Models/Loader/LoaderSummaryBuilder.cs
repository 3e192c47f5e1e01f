/*
 * Turns the state of a pipeline loader into summary nodes, mostly tables of property rows, for
 * display in the UI. Build chooses one path per loader kind. The data-source table and query paths
 * are asynchronous because they resolve the data source and await a summary context before they
 * can add override-settings rows and filter rows. The other kinds are built synchronously and
 * wrapped as async sequences. The helper builders injected through the constructor are held for
 * the life of the instance and shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using NodaTime;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.SummaryBuilders;
using ObmeDor.UI.Localization;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Loader;

public class LoaderSummaryBuilder
{
    /// <summary>
    /// Helper builders and the context provider come from the constructor, and the methods below
    /// delegate the calendar, filter, global date filter and setting sections to them.
    /// </summary>
    private ICalendarHierarchySummaryBuilder calendarHierarchySummaryBuilder;
    private ISourceFilterGroupSummaryBuilder sourceFilterGroupSummaryBuilder;
    private IGlobalDateFilterSummaryBuilder globalDateFilterSummaryBuilder;
    private IDataSourceSummaryContextProvider dataSourceSummaryContextProvider;
    private Resources.SummaryBuilders.IDataSourceSettingSummaryBuilder settingSummaryBuilder;

    public LoaderSummaryBuilder(
        ICalendarHierarchySummaryBuilder calendarHierarchySummaryBuilder,
        ISourceFilterGroupSummaryBuilder sourceFilterGroupSummaryBuilder,
        IGlobalDateFilterSummaryBuilder globalDateFilterSummaryBuilder,
        IDataSourceSummaryContextProvider dataSourceSummaryContextProvider,
        Resources.SummaryBuilders.IDataSourceSettingSummaryBuilder settingSummaryBuilder)
    {
        this.calendarHierarchySummaryBuilder = calendarHierarchySummaryBuilder;
        this.sourceFilterGroupSummaryBuilder = sourceFilterGroupSummaryBuilder;
        this.globalDateFilterSummaryBuilder = globalDateFilterSummaryBuilder;
        this.dataSourceSummaryContextProvider = dataSourceSummaryContextProvider;
        this.settingSummaryBuilder = settingSummaryBuilder;
    }

    /// <summary>
    /// Match runs exactly one lambda for the loader's kind. AsyncEnumerable.Create defers the
    /// data-source work until the result is enumerated and passes in the consumer's cancellation
    /// token.
    /// </summary>
    public IAsyncEnumerable<ISummaryNode> Build(ILoaderState loader, PipelineSummaryContext context)
    {
        return loader.Match(
            dataSourceTableLoader => AsyncEnumerable.Create(
                ct => FromDataSourceTableLoaderProperties(dataSourceTableLoader, context, ct)),
            dataSourceQueryLoader => AsyncEnumerable.Create(
                ct => FromDataSourceQueryLoaderProperties(dataSourceQueryLoader, context, ct)),
            dateSettingsLoader => FromDateSettingsLoaderProperties(dateSettingsLoader).ToAsyncEnumerable(),
            dataEntryLoader => FromDataEntryLoaderProperties(dataEntryLoader).ToAsyncEnumerable(),
            pipelineLoader => FromPipelineLoaderProperties(pipelineLoader, context).ToAsyncEnumerable(),
            warehouseQueryLoader => FromWarehouseQueryLoaderProperties(
                warehouseQueryLoader).ToAsyncEnumerable());
    }

    /// <summary>
    /// Every row is gathered before anything is yielded, so the consumer gets one TableNode rather
    /// than streamed rows. Cancelling the token stops the gathering in ToListAsync.
    /// </summary>
    private async IAsyncEnumerator<ISummaryNode> FromDataSourceTableLoaderProperties(
        IFromDataSourceTableLoaderState loader,
        PipelineSummaryContext pipelineContext,
        CancellationToken cancellationToken)
    {
        var rows = await Rows().ToListAsync(cancellationToken).ConfigureAwait(false);

        yield return new TableNode(rows);

        // The [EnumeratorCancellation] attribute lets the token given to ToListAsync reach ct, so
        // the awaited summary context call can observe cancellation.
        async IAsyncEnumerable<ITableRowNode> Rows([EnumeratorCancellation] CancellationToken ct = default)
        {
            yield return new PropertyRowNode(
                PipelineText.Loader_DataSource_Heading,
                new StringNode(loader.DataSource.Name));

            yield return new PropertyRowNode(
                PipelineText.Loader_PrimaryTable,
                new StringNode(loader.PrimarySourceTable?.Table ?? string.Empty));

            yield return new PropertyRowNode(PipelineText.Loader_AdditionalTables,
                new ListNode(GetAdditionalTablesNode(loader.AdditionalSourceTables), true));

            // If the data source reference cannot be resolved, the table ends after the three rows
            // above, with no toggle, override or filter rows.
            var dataSource = pipelineContext.ResolveReference(loader.DataSource);
            if (dataSource is null)
            {
                yield break;
            }

            var sources = pipelineContext.ResourceProvider.GetSubResources<ModellerResource<IDataSourceState>>(dataSource.Id);

            // The include-tables toggle is shown only when the resolved data source has
            // data-source sub-resources that it could apply to.
            if (sources.Any())
            {
                yield return new PropertyRowNode(
                    PipelineText.Loader_IncludeTablesFromMatchingAdditionalDataSources,
                    new BooleanNode(loader.IncludeTablesFromAdditionalDataSources));
            }

            // The context is built for the current UI culture, and the override and filter rows
            // read their metadata from it.
            var summaryContext = await dataSourceSummaryContextProvider
                .CreateSummaryContext(dataSource, pipelineContext.ResourceProvider, CultureInfo.CurrentCulture, ct)
                .ConfigureAwait(false);

            foreach (var node in FromDataSourceLoaderProperties(loader, summaryContext))
            {
                yield return node;
            }
        }
    }

    /// <summary>
    /// When all other tables are selected, the result is a single value node holding the formatted
    /// text. Otherwise each explicit table becomes a node, sorted without regard to case, so "beta"
    /// and "Alpha" come out as "Alpha", "beta".
    /// </summary>
    private static IEnumerable<ISummaryNode> GetAdditionalTablesNode(
        AdditionalTablesSelection additionalTablesSelection)
    {
        return additionalTablesSelection.AllOtherTablesSelected
            ? Enumerable.Repeat(
                new ValueNode(PipelineText.AllOtherTables.FormatWith(PipelineText.Loader_Tables)),
                count: 1)
            : additionalTablesSelection.ExplicitTableSelection
                .Select(t => new ValueNode(t.Table))
                .OrderBy(t => t.Value, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Follows the same shape as the table loader, with the SQL query row in place of the table
    /// rows and no additional-data-source toggle.
    /// </summary>
    private async IAsyncEnumerator<ISummaryNode> FromDataSourceQueryLoaderProperties(
        IFromDataSourceQueryLoaderState loader,
        PipelineSummaryContext pipelineContext,
        CancellationToken cancellationToken)
    {
        var rows = await Rows().ToListAsync(cancellationToken).ConfigureAwait(false);

        yield return new TableNode(rows);

        async IAsyncEnumerable<ITableRowNode> Rows([EnumeratorCancellation] CancellationToken ct = default)
        {
            yield return new PropertyRowNode(
                PipelineText.Loader_DataSource_Heading,
                new StringNode(loader.DataSource.Name));

            yield return new PropertyRowNode(
                PipelineText.Caption_SourceSqlStatement,
                new StringNode(loader.Query));

            var dataSource = pipelineContext.ResolveReference(loader.DataSource);
            if (dataSource is null)
            {
                yield break;
            }

            var summaryContext = await dataSourceSummaryContextProvider
                .CreateSummaryContext(dataSource, pipelineContext.ResourceProvider, CultureInfo.CurrentCulture, ct)
                .ConfigureAwait(false);

            foreach (var node in FromDataSourceLoaderProperties(loader, summaryContext))
            {
                yield return node;
            }
        }
    }

    /// <summary>
    /// The override-settings rows always come before the filter rows in the resulting table.
    /// </summary>
    private IEnumerable<ITableRowNode> FromDataSourceLoaderProperties(
        IFromDataSourceLoaderState loader,
        DataSourceSummaryContext context)
    {
        var rows = new List<ITableRowNode>();

        rows.AddRange(OverrideSettingsSummary(loader, context));

        rows.AddRange(FilterSummary(loader, context));

        return rows;
    }

    private IEnumerable<ITableRowNode> OverrideSettingsSummary(
        IFromDataSourceLoaderState loader,
        DataSourceSummaryContext context)
    {
        // The whole override section, including the flag row, is left out when no setting in the
        // data source metadata is overridable.
        if (context.Metadata.SettingMetadataDefinitions.AllSettingsMetadata.Any(s => s.Overridable))
        {
            yield return new PropertyRowNode(
                PipelineText.Loader_OverrideDataSourceSettings,
                new BooleanNode(loader.OverrideDataSourceSettings));

            // Individual overrides are listed only while the override flag is on, so overrides
            // stored with the flag off are not shown.
            if (loader.OverrideDataSourceSettings)
            {
                foreach (var settingsSummary in settingSummaryBuilder
                    .FromSettingsOverrides(context, loader.SerializableDataSourceSettingsOverrides))
                {
                    yield return settingsSummary;
                }
            }
        }
    }

    private IEnumerable<PropertyRowNode> FilterSummary(
        IFromDataSourceLoaderState loader,
        DataSourceSummaryContext context)
    {
        // Filter rows appear only for filterable data sources, with the source filter row first
        // and then the global date filter row.
        return context.Metadata.Capabilities.IsFilterable
            ? SourceFilter(loader)
            .Concat(GlobalDateFilter(loader.GlobalDateFilterSettings))
            : [];
    }

    private IEnumerable<PropertyRowNode> SourceFilter(
        IFromDataSourceLoaderState loader)
    {
        // The row is yielded only when the filter builder's output survives NullIfEmpty as a
        // non-null list. The ToList call also means the builder's sequence is enumerated only
        // once.
        if (sourceFilterGroupSummaryBuilder.Build(loader.FilterSettings.RootClauseGroup).NullIfEmpty()?.ToList()
            is { } filterProperties)
        {
            yield return new PropertyRowNode(PipelineText.Loader_SourceFilter,
                new ListNode(filterProperties, true, CompareChildren.AsGroup));
        }
    }

    private IEnumerable<PropertyRowNode> GlobalDateFilter(
        LoaderGlobalDateFilterSettings globalDateFilterSettings)
    {
        // This row is emitted whenever the filter section is shown, even if the builder returns no
        // nodes, whereas the source filter row is left out when it is empty.
        var globalDateFilter = globalDateFilterSummaryBuilder.Build(globalDateFilterSettings);

        yield return new PropertyRowNode(PipelineText.GlobalDateFilter, new ListNode(globalDateFilter));
    }

    private IEnumerable<ISummaryNode> FromDateSettingsLoaderProperties(
        IFromDateSettingsLoaderState loader)
    {
        // The whole date-settings summary is one table. Its third row depends on
        // LastDayIsRelative, showing the year offset as text when the flag is true and the
        // absolute last day when it is false.
        yield return new TableNode(
            new PropertyRowNode(PipelineText.Loader_DateSettings_FirstDay,
                LocalDateValue(loader.DateSettings.FirstDay)),
            new PropertyRowNode(PipelineText.Loader_DateSettings_LastDay_Relative,
                new BooleanNode(loader.DateSettings.LastDayIsRelative)),
            loader.DateSettings.LastDayIsRelative
                ? new PropertyRowNode(
                    PipelineText.Loader_DateSettings_LastDay_YearOffset,
                    new ValueNode(PipelineText.Loader_DateSettings_Years.FormatWith(
                        loader.DateSettings.LastDayYearOffset.ToPlainString())))
                : new PropertyRowNode(
                    PipelineText.Loader_DateSettings_LastDay,
                    LocalDateValue(loader.DateSettings.LastDay)),
            new PropertyRowNode(PipelineText.Loader_DateSettings_DateFormat,
                new StringNode(loader.DateSettings.DateFormatString)),
            new PropertyRowNode(CalendarText.Calendars,
                new ListNode(loader.DateSettings.CalendarHierarchies.SelectMany(calendarHierarchySummaryBuilder.Build),
                    true)),
            new PropertyRowNode(PipelineText.GlobalDateFilter,
                new ListNode(FromDateLoaderGlobalDateFilter(loader.GlobalDateFilterSettings), true)));
    }

    /// <summary>
    /// The Enabled row is always yielded, while the start and end rows are added only when those
    /// dates are set, so a filter with no dates yields only one node.
    /// </summary>
    private static IEnumerable<ISummaryNode> FromDateLoaderGlobalDateFilter(
        GlobalDateFilterSettings globalDateFilterSettings)
    {
        yield return new PropertyNode(PipelineText.Enabled,
            new BooleanNode(globalDateFilterSettings.Enabled));

        if (globalDateFilterSettings.StartDate is not null)
        {
            yield return new PropertyNode(PipelineText.Loader_DateSettings_FirstDay,
                LocalDateValue(globalDateFilterSettings.StartDate.Value));
        }

        if (globalDateFilterSettings.EndDate is not null)
        {
            yield return new PropertyNode(PipelineText.Loader_DateSettings_LastDay,
                LocalDateValue(globalDateFilterSettings.EndDate.Value));
        }
    }

    private static ISummaryNode LocalDateValue(LocalDate localDate)
    {
        // The "d" short date pattern of the formatting culture is used, so the same date reads
        // differently in different locales.
        return new StringNode(localDate.ToString("d", CurrentCultures.Formatting));
    }

    /// <summary>
    /// Yields two tables: first the column list and the row count, then one row per data row
    /// labelled with its 1-based position, for example 1, 2, 3 for three rows.
    /// </summary>
    private static IEnumerable<ISummaryNode> FromDataEntryLoaderProperties(
        FromDataEntryLoaderState loader)
    {
        var columns = loader.Columns.Select(ColumnSummary);

        yield return new TableNode(
            new PropertyRowNode(PipelineText.Loader_DataEntry_Columns,
                new ListNode(columns, true)),
            new PropertyRowNode(PipelineText.Loader_DataEntry_DataRows, new ValueNode(loader.Data.Length.ToString())));

        yield return new TableNode(
            loader.Data.Select((row, ordinal) =>
                new PropertyRowNode((ordinal + 1).ToString(),
                    row.Select((cell, cellOrd) =>
                    {
                        // Cells are matched to columns by position, so each data row must not have
                        // more cells than there are columns.
                        var column = loader.Columns[cellOrd];

                        // Integer and numeric cells use the current culture, while date cells use
                        // the default ToString of their Date, and empty cells show as an empty
                        // string.
                        return new ValueNode(cell.Match(
                            s => s.Value,
                            date => date.Date.ToString(),
                            integer => integer.Value.ToString(CultureInfo.CurrentCulture),
                            numeric => numeric.Value.ToString(CultureInfo.CurrentCulture),
                            boolean => boolean.Value ? WebCoreText.True : WebCoreText.False,
                            incompatible => incompatible.Value,
                            empty => string.Empty))
                        {
                            // The key joins the column id and the data type text. When DataType is
                            // null, string concatenation adds nothing and the key is just the id.
                            Key = column.Id + column.DataType?.ToString()
                        };
                    }))));
    }

    private static DataEntryColumnNode ColumnSummary(DataEntryColumn column)
    {
        // Each column node carries its id and name, plus one child with the data type's friendly
        // name, keyed "DataType".
        return new DataEntryColumnNode(
            column.Id,
            column.ColumnName,
            children:
            [
                new ValueNode(column.DataType.FriendlyName) { Key = "DataType" }
            ]);
    }

    private static IEnumerable<ISummaryNode> FromPipelineLoaderProperties(
        IFromPipelineLoaderState loader,
        PipelineSummaryContext context)
    {
        var pipelineResource = loader.SourcePipelineReference.Safe(context.ResolveReference);

        // The shown name falls back in order: first the resolved pipeline's default-culture name,
        // then the name stored on the reference, then a fixed resource text.
        var pipelineName = pipelineResource?.Name.DefaultCultureValue
                           ?? loader.SourcePipelineReference?.Name
                           ?? PipelineText.Loader_NoAdditionalDataSourcesWithMatchingTables;

        yield return new TableNode(
            new PropertyRowNode(
                PipelineText.Loader_SourcePipeline,
                new DomainObjectNameNode(loader.SourcePipelineReference?.Id ?? DomainObjectId.Empty,
                    pipelineName)));
    }

    private static IEnumerable<ISummaryNode> FromWarehouseQueryLoaderProperties(
        IFromWarehouseQueryLoaderState loader)
    {
        // Each token's pipeline name is wrapped in PipelineTokenFormat. The array is then passed
        // to FormatWith on the statement in token order, so the first token fills the statement's
        // first placeholder.
        var tokens = loader.Tokens.Select(NameAsParameter).ToArray();

        var sql = loader.SqlStatement.FormatWith(tokens);

        yield return new TableNode(
            new PropertyRowNode(PipelineText.Caption_WarehouseSqlStatement,
                new StringNode(sql)));
    }

    private static string NameAsParameter(IPipelineReferenceState pipeline)
    {
        // Uses the non-localised token format so that the displayed SQL keeps the same placeholder
        // syntax whatever the UI culture is.
        return ParametersText_NonLocal.PipelineTokenFormat.FormatWith(pipeline.Name);
    }
}
