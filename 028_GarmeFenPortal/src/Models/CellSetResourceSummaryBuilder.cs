/*
 * Turns a cell-set resource into a tree of summary nodes for display. Build collects child nodes
 * in a fixed order: properties, connection, title, query, a Data table of settings, cell
 * annotations, chart and pivot-table design, print options and styling. Each section comes either
 * from an injected builder or from a private helper. Sections whose feature is off or has no
 * content add no nodes. Subclasses supply only the drill-through targets, through
 * GetDrillThroughTargets, which is called while the Data table's rows are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Models;

internal abstract class CellSetResourceSummaryBuilder<TCellSet> : ResourceSummaryBuilder<TCellSet>
    where TCellSet : CellSetResource
{
    /// <summary>
    /// Injected builders that each produce one section of the summary; the constructor stores them
    /// unchanged and Build only reads them.
    /// </summary>
    private readonly IResourceNodeFactory _resourceNodeFactory;
    private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
    private readonly ICubeConnectionInfoSummaryBuilder _connectionInfoBuilder;
    private readonly ITitleSummaryBuilder _titleSummaryBuilder;
    private readonly ICellSetQuerySummaryBuilder<TCellSet> _querySummaryBuilder;
    private readonly IResourceReferenceSummaryBuilder _resourceReferenceSummary;
    private readonly IChartSettingsSummaryBuilder _chartSettingsSummaryBuilder;
    private readonly IPivotTableSettingsSummaryBuilder _pivotTableSettingsSummaryBuilder;
    private readonly IPrintOptionsSummaryBuilder _printOptionsSummaryBuilder;
    private readonly ThemeSummaryBuilder _themeSummaryBuilder;

    protected CellSetResourceSummaryBuilder(
        IResourceNodeFactory resourceNodeFactory, IResourcePropertiesSummaryBuilder propertiesBuilder, ICubeConnectionInfoSummaryBuilder connectionInfoBuilder, ITitleSummaryBuilder titleSummaryBuilder, ICellSetQuerySummaryBuilder<TCellSet> querySummaryBuilder, IResourceReferenceSummaryBuilder resourceReferenceSummary, IChartSettingsSummaryBuilder chartSettingsSummaryBuilder, IPivotTableSettingsSummaryBuilder pivotTableSettingsSummaryBuilder, IPrintOptionsSummaryBuilder printOptionsSummaryBuilder, ThemeSummaryBuilder themeSummaryBuilder)
    {
        _resourceNodeFactory = resourceNodeFactory;
        _propertiesBuilder = propertiesBuilder;
        _connectionInfoBuilder = connectionInfoBuilder;
        _titleSummaryBuilder = titleSummaryBuilder;
        _querySummaryBuilder = querySummaryBuilder;
        _resourceReferenceSummary = resourceReferenceSummary;
        _chartSettingsSummaryBuilder = chartSettingsSummaryBuilder;
        _pivotTableSettingsSummaryBuilder = pivotTableSettingsSummaryBuilder;
        _printOptionsSummaryBuilder = printOptionsSummaryBuilder;
        _themeSummaryBuilder = themeSummaryBuilder;
    }

    /// <summary>
    /// The order of the children list is the order the node factory receives the sections in.
    /// Appending through AddRange lets helpers that return nothing leave no gap.
    /// </summary>
    protected override IResourceNode Build(TCellSet item, ISummaryResourceProvider resourceProvider)
    {
        var factory = _resourceNodeFactory;
        var resource = item;
        var children = new List<ISummaryNode>();

        children.AddRange(_propertiesBuilder.Build(item.Properties));
        // The connection goes through Maybe() in a query expression, so the connection builder is
        // reached only through what Maybe yields rather than by touching item.Connection directly.
        children.AddRange(
            from ci in item.Connection.Maybe()
            from node in _connectionInfoBuilder.Build(ci)
            select node);

        children.AddRange(_titleSummaryBuilder.Build(item.Title));
        children.AddRange(_querySummaryBuilder.Build(item));

        // The Data category is always added, even when the settings summary would hold only the
        // three flag rows.
        children.Add(
            new CategoryNode(PivotTableText.Label_Data, new ISummaryNode[] { new TableNode(BuildSettingsSummary(item, resourceProvider)) }));

        children.AddRange(CellAnnotations(item));
        children.AddRange(ChartDesignSummary(item));
        children.AddRange(PivotTableDesignSummary(item));
        children.AddRange(_printOptionsSummaryBuilder.Build(item.PrintSettings));

        children.Add(new CategoryNode(CellSetText.Group_Styling, new ISummaryNode[]
        {
            new TableNode(_themeSummaryBuilder.Build(item.LocalTheme))
        }));

        return factory.Create(resource, children);
    }

    /// <summary>
    /// Yields at most one category, and only when annotations exist. Each annotation becomes one
    /// row whose label is its key's member captions joined by spaces and whose value is the
    /// annotation's default-culture text.
    /// </summary>
    private static IEnumerable<ISummaryNode> CellAnnotations(TCellSet item)
    {
        if (item.CellAnnotations.Any())
        {
            yield return new CategoryNode(
                PivotTableText.Label_CellAnnotations,
                new ISummaryNode[]
                {
                    new TableNode(
                        item.CellAnnotations.Select(
                            kvp => new PropertyRowNode(
                                    JoinMemberCaptions(kvp.Key.Members),
                                    new StringNode(kvp.Value.DefaultCultureValue)))),
                });
        }
    }

    /// <summary>
    /// An iterator, so rows are produced only when the TableNode enumerates them, and
    /// GetDrillThroughTargets runs at that point. Row order: three flags, optional targets, filter
    /// then summary for columns, the same for rows, and an optional aggregate position.
    /// </summary>
    private IEnumerable<PropertyRowNode> BuildSettingsSummary(TCellSet cellSet, ISummaryResourceProvider resourceProvider)
    {
        yield return new PropertyRowNode(ResourceControlText.Label_ShowSlicersInline, new BooleanNode(cellSet.ShowSlicersInline));
        yield return new PropertyRowNode(PivotTableText.Label_BreakHierarchy, new BooleanNode(cellSet.BreakHierarchy));
        yield return new PropertyRowNode(ResourceControlText.Label_DefaultDetailReportDrillThrough, new BooleanNode(cellSet.DefaultDetailReportDrillThrough));

        var targets = GetDrillThroughTargets(cellSet, resourceProvider);
        // The property pattern rejects both a null list and an empty one. When a subclass returns
        // an empty array, the targets row is left out.
        if (targets is { Count: > 0 })
        {
            yield return new PropertyRowNode(
                PivotTableText.Label_DrillThroughTargets,
                DrillThroughTargetSummary(targets, cellSet));
        }

        yield return AxisFilter(cellSet.Query.ColumnsAxis);
        yield return AxisSummary(cellSet.Query.ColumnsAxis);
        yield return AxisFilter(cellSet.Query.RowsAxis);
        yield return AxisSummary(cellSet.Query.RowsAxis);

        // Default is not shown at all. Only an explicit position adds a row.
        if (cellSet.AggregatePosition != Pelvazo.XpressionGrid.AggregatePosition.Default)
        {
            yield return AggregatePosition(cellSet.AggregatePosition);
        }
    }

    protected abstract IReadOnlyList<IResourceReference> GetDrillThroughTargets(TCellSet cellSet, ISummaryResourceProvider resourceProvider);

    /// <summary>
    /// Flattens every reference's nodes, built against the cell set's own properties, into a single
    /// list node.
    /// </summary>
    private ISummaryNode DrillThroughTargetSummary(IEnumerable<IResourceReference> references, TCellSet cellSet)
    {
        return new ListNode(
            references.SelectMany((reference) => _resourceReferenceSummary.Build(cellSet.Properties, reference)));
    }

    /// <summary>
    /// The row label is the axis name followed by the filter label, so the columns and rows axes
    /// get separate rows.
    /// </summary>
    private static PropertyRowNode AxisFilter(Axis axis)
    {
        ISummaryNode node = new ValueNode(CurrentTemplateFilter(axis));
        return new PropertyRowNode(axis.Name.Value + " " + ResourceSummaryText.Label_Filter, node);
    }

    /// <summary>
    /// Checks the two system filter templates in sequence. If the null-filter template is absent,
    /// the result is "no filter" even when the zero-filter template is present. With only the null
    /// filter the result is the empty label, and with both it is the empty-and-zero label.
    /// </summary>
    private static string CurrentTemplateFilter(Axis axis)
    {
        bool hasNonEmptyTemplate = axis.TemplateInstances.Exists((t) => t.TemplateInstance.TemplateResource.Id == SystemResources.AxisNullFilter);
        if (!hasNonEmptyTemplate)
        {
            return ResourceSummaryText.Label_NoFilter;
        }

        bool hasNonZeroTemplate = axis.TemplateInstances.Exists((t) => t.TemplateInstance.TemplateResource.Id == SystemResources.AxisZeroFilter);
        if (!hasNonZeroTemplate)
        {
            return ResourceSummaryText.Label_EmptyFilter;
        }

        return ResourceSummaryText.Label_EmptyZeroFilter;
    }

    /// <summary>
    /// Lists the names of the axis's summary templates inline. When there are none it shows a
    /// single None value, so the row always has content.
    /// </summary>
    private static PropertyRowNode AxisSummary(Axis axis)
    {
        var summaries = axis.TemplateInstances.Where(t => QueryPart.IsSummaryTemplate(t)).ToList();
        ISummaryNode node =
            summaries.Any()
                ? new InlineListNode(true, summaries.Select(t => new ValueNode(t.Name.Value)))
                : new InlineListNode(true, new ISummaryNode[] { new ValueNode(CommonText.Label_None) });

        return new PropertyRowNode(axis.Name.Value + " " + UserControlText.Label_Summary, node);
    }

    /// <summary>
    /// Only called for non-Default positions. First maps to the "aggregate first" text and any
    /// other value to the "aggregate last" text.
    /// </summary>
    private static PropertyRowNode AggregatePosition(AggregatePosition aggregatePosition)
    {
        return new PropertyRowNode(
            ResourceSummaryText.Label_AggregatePosition,
            new ValueNode(aggregatePosition == Pelvazo.XpressionGrid.AggregatePosition.First ? CellSetText.Tooltip_AggregateFirst : CellSetText.Tooltip_AggregateLast));
    }

    /// <summary>
    /// Returns an empty array when the chart is not displayed, so Build's AddRange adds nothing.
    /// </summary>
    private IReadOnlyCollection<ISummaryNode> ChartDesignSummary(TCellSet item)
    {
        if (!item.DisplayChart)
        {
            return Array.Empty<ISummaryNode>();
        }

        return new[]
        {
            new CategoryNode(ChartText.Label_ChartTab, _chartSettingsSummaryBuilder.Build(item.ChartAppearance, item)),
        };
    }

    /// <summary>
    /// Same pattern as the chart section, gated on DisplayPivotTable.
    /// </summary>
    private IReadOnlyCollection<ISummaryNode> PivotTableDesignSummary(TCellSet item)
    {
        if (!item.DisplayPivotTable)
        {
            return Array.Empty<ISummaryNode>();
        }

        return new[]
        {
            new CategoryNode(CellSetText.Label_PivotTable, _pivotTableSettingsSummaryBuilder.Build(item.PivotTableAppearance, item)),
        };
    }

    /// <summary>
    /// Internal and static so that it can be used outside this class. It joins the members'
    /// captions with a single space, in the order the members are given.
    /// </summary>
    internal static string JoinMemberCaptions(IEnumerable<IPelvazoMember> members)
    {
        return members.Select(m => m.Caption).Join(" ");
    }
}
