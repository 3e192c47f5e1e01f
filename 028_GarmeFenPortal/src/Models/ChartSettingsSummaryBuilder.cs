/*
 * Turns a chart's saved appearance settings and its cell set into a tree of summary nodes that
 * lists, in readable form, the choices the chart editor stores. Build yields five top-level
 * categories in a fixed order. Each private helper yields the rows for one part of the tree, using
 * the chart type to decide which options apply and skipping per-series or per-point values that
 * were never set. Most helpers are lazy iterators, so a setting is not read until a consumer walks
 * the nodes that show it. The cell set supplies the theme and the captions for members, series and
 * points, and the injected number-format builder supplies the axis formatting tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Text;
using Enum = System.Enum;
using PelvazoChartText = GarmeFen.Portal.Controls.UserControls.UserControlText;
using CellSetResource = GarmeFen.Resources.CellSets.CellSetResource;
using IPelvazoTuple = Pelvazo.Query.CubeModel.IPelvazoTuple;
using IPelvazoMember = Pelvazo.Query.CubeModel.IPelvazoMember;
using Web = Pelvazo.Web;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Registered as a single shared instance behind IChartSettingsSummaryBuilder. The class holds one
/// field, set in the constructor and only read afterwards, and each call builds its nodes from its
/// own arguments.
/// </summary>
[SingleInstance(As = new[] { typeof(IChartSettingsSummaryBuilder) })]
public class ChartSettingsSummaryBuilder : IChartSettingsSummaryBuilder
{
    // Read only by AxisSummary to render an axis's display format, which is why the axis helpers
    // are instance methods while most of the others are static.
    private INumberFormatSummaryBuilder numberFormatSummaryBuilder;

    public ChartSettingsSummaryBuilder(INumberFormatSummaryBuilder numberFormatSummaryBuilder)
    {
        this.numberFormatSummaryBuilder = numberFormatSummaryBuilder;
    }

    // Yields the display style, data, multiples, minimum size and chart appearance categories in
    // that order. As an iterator it does nothing until enumerated, so cellSet.ResourceTheme and
    // the settings are read only as each category is reached.
    public IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> Build(ChartAppearanceSettings appearance, CellSetResource cellSet)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_DisplayStyle,
            new Web.Core.Models.Summaries.SummaryNodes.TableNode(DisplaySummary(appearance, cellSet.ResourceTheme)));

        // Unlike the table categories, the data children are passed through as they are, because
        // they can include a nested category for the selection.
        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(PelvazoChartText.Group_Data, DataSummary(appearance, cellSet));

        // Multiples and minimum size depend only on the appearance settings, not on the cell set.
        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Group_Multiples, new Web.Core.Models.Summaries.SummaryNodes.TableNode(MultiChartSummary(appearance)));
        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Group_MinSize, MinimumSizeSummary(appearance));

        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_ChartAppearanceTab, ChartAppearanceSummary(appearance, cellSet));
    }

    // The chart type and legend placement rows are always present, and the title row is added only
    // when the title is not empty, so an untitled chart gets two rows.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode> DisplaySummary(ChartAppearanceSettings appearance, Theme theme)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_ChangeChartType, ChartTypeSummary(appearance.ChartType));
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_LegendPlacement, LegendPlacement(theme));

        if (appearance.Title.IsNotEmpty())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Title, new Web.Core.Models.Summaries.SummaryNodes.StringNode(appearance.Title.Value));
        }
    }

    // When the theme has no legend placement component the lookup gives null and the default
    // legend label stands in. Otherwise the component is converted to the LegendPlacement enum and
    // shown by its localized name.
    private static Web.Core.Models.Summaries.SummaryNodes.ISummaryNode LegendPlacement(Theme resourceTheme) =>
        new Web.Core.Models.Summaries.SummaryNodes.ValueNode(resourceTheme.GetComponent(ThemeComponents.Portal.Chart.LegendPlacement)?.ToEnum<Resources.LegendPlacement>().GetLocalized() ?? ChartText.Label_DefaultLegend);

    // Lists the swap flag, then the waterfall totals flag when it applies, then the user's data
    // selection as one nested category.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> DataSummary(ChartAppearanceSettings appearance, CellSetResource cellSet)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_SwapSeriesAxis, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.SwapSeries));

        // The totals setting is only shown for the two chart types where it appears, the two
        // waterfalls.
        if (appearance.ChartType is ChartType.ColumnWaterfall or ChartType.BarWaterfall)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_TreatAggregatesAsTotals, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.TreatAggregatesAsTotals));
        }

        // The assignment inside the pattern test reads SelectedData once. The property pattern
        // then skips the category when the selection is null or when AnySelected is false.
        Resources.CellSets.ChartSelections chartSelections;
        if ((chartSelections = appearance.SelectedData) is { AnySelected: true })
        {
            // Each major node, minor node and selected cell becomes one inline list of its tuple's
            // members. The three sequences are concatenated below, with major nodes first, then
            // minor nodes, then cells.
            IEnumerable<Web.Core.Models.Summaries.SummaryNodes.InlineListNode> columnNodes =
                chartSelections.MajorNodes.Select(t => new Web.Core.Models.Summaries.SummaryNodes.InlineListNode(true, TupleMemberSummary(t, cellSet)));
            IEnumerable<Web.Core.Models.Summaries.SummaryNodes.InlineListNode> rowNodes =
                chartSelections.MinorNodes.Select(t => new Web.Core.Models.Summaries.SummaryNodes.InlineListNode(true, TupleMemberSummary(t, cellSet)));
            // Cells carry their address as a tuple, so CellTuple is summarised in the same way as
            // the axis nodes.
            IEnumerable<Web.Core.Models.Summaries.SummaryNodes.InlineListNode> cellNodes =
                chartSelections.Cells.Select(t => new Web.Core.Models.Summaries.SummaryNodes.InlineListNode(true, TupleMemberSummary(t.CellTuple, cellSet)));

            // The whole selection sits in its own category holding a single list node of all the
            // inline lists.
            yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(Controls.UserControls.ResourceControls.Charts.ChartText.Label_SelectedData,
                new Web.Core.Models.Summaries.SummaryNodes.ISummaryNode[]
                {
                    new Web.Core.Models.Summaries.SummaryNodes.ListNode([..columnNodes, ..rowNodes, ..cellNodes])
                });
        }
    }

    // Gives one value per member in tuple order, keyed by the member's unique name and captioned
    // with the name the cell set resolves for it. The Select is lazy, so MemberName runs only when
    // the list is walked.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> TupleMemberSummary(IPelvazoTuple tuple, CellSetResource cellSet) =>
        tuple.Members.Select(m => new Web.Core.Models.Summaries.SummaryNodes.ValueNode(m.UniqueName) { Key = m.UniqueName, Caption = cellSet.MemberName(m) });

    // The horizontal and vertical repeat flags are always shown, and a count row follows only for
    // a direction that repeats. For example, repeat X on and repeat Y off gives three rows.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode> MultiChartSummary(ChartAppearanceSettings appearance)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Horizontal, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.IsRepeatX));
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Vertical, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.IsRepeatY));

        if (appearance.IsRepeatX)
        {
            // A null count is shown as the Auto label instead of a number.
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Columns, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.MultiChartColumnCount?.ToString() ?? FrameworkScripts.CommonText.Label_Auto));
        }

        if (appearance.IsRepeatY)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Rows, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.MultiChartRowCount?.ToString() ?? FrameworkScripts.CommonText.Label_Auto));
        }
    }

    // Wraps both minimum sizes in one table inside a single-element sequence, so this category
    // always has exactly one child.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> MinimumSizeSummary(ChartAppearanceSettings appearance)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.TableNode(
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_MinWidth, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.MinWidth.ToString())),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_MinHeight, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.MinHeight.ToString())));
    }

    // Basic appearance comes first, then axes for chart types that have them, then series and
    // point overrides, then map options.
    private IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> ChartAppearanceSummary(ChartAppearanceSettings appearance, CellSetResource cellSet)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.TableNode(BasicChartAppearance(appearance));

        // Chart types without axes skip the whole axes category.
        if (appearance.ChartType.HasAxes())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_Axes, AxisGroupSummary(appearance));
        }

        // Built eagerly as a list so its count can be tested before deciding whether to emit the
        // collapsible node. The Count pattern also rejects a null result.
        IReadOnlyList<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> seriesSummary = SeriesAppearanceSummary(appearance.Series, appearance.ChartType, cellSet);

        if (seriesSummary is { Count: > 0 })
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.BasicCollapsibleNode(ChartText.Label_Series, seriesSummary);
        }

        IReadOnlyList<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> pointsSummary = PointsAppearanceSummary(appearance.Points, cellSet);

        if (pointsSummary is { Count: > 0 })
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.BasicCollapsibleNode(ChartText.Label_Points, pointsSummary);
        }

        // Map options appear only for Bubble and Maps charts.
        if (appearance.ChartType is ChartType.Bubble or ChartType.Maps)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_Maps, MapAppearanceSummary(appearance.MapAppearance));
        }
    }

    // Colour, transparency and labels are shown for every chart type, while the size and line
    // style rows depend on what the chart type supports.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode> BasicChartAppearance(ChartAppearanceSettings appearance)
    {
        // A null colour is shown with the default label rather than as an empty value.
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(PelvazoChartText.Label_Color, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.Color ?? ChartText.Label_Default));

        if (appearance.ChartType.SupportsSeriesResizing())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Size, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.Size.ToString()));
        }

        if (appearance.ChartType.SupportsLineStyles())
        {
            // Line style and marker type are shown together, and both are gated by line-style
            // support.
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_LineStyle, LineStyleSummary(appearance.LineStyle));
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_MarkerType, MarkerTypeSummary(appearance.MarkerType));
        }

        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Transparency, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.Transparent));
        // The label settings are collected into one list node so the whole group sits in a single
        // property row.
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Labels, new Web.Core.Models.Summaries.SummaryNodes.ListNode([..AppearanceLabelsSummary(appearance)]));

        if (appearance.ChartType is ChartType.ColumnWaterfall or ChartType.BarWaterfall)
        {
            // Increase, decrease and total colours are listed only for the two waterfalls,
            // matching the totals option in the data group.
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Group_ColorCoding, new Web.Core.Models.Summaries.SummaryNodes.ListNode([..ColorCodingSummary(appearance)]));
        }
    }

    // Each direction gets its own collapsible node, and the overload that takes an axis group
    // builds the content for both.
    private IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> AxisGroupSummary(ChartAppearanceSettings appearance)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.BasicCollapsibleNode(ChartText.Label_HorizontalAxes, AxisGroupSummary(appearance.XAxes));
        yield return new Web.Core.Models.Summaries.SummaryNodes.BasicCollapsibleNode(ChartText.Label_VerticalAxes, AxisGroupSummary(appearance.YAxes));
    }

    // Produces a grid table, then the primary axis, then each other axis in the group, with every
    // label picked for X or Y from the group's axis index.
    private IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> AxisGroupSummary(ChartAxisGroup axisGroup)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.TableNode(
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(MajorGridLabel(axisGroup.AxisIndex), new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(axisGroup.DisplayMajorGrid)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(MinorGridLabel(axisGroup.AxisIndex), new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(axisGroup.DisplayMinorGrid)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(InterlacedLabel(axisGroup.AxisIndex), new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(axisGroup.IsInterlaced)));

        yield return new Web.Core.Models.Summaries.SummaryNodes.BasicCollapsibleNode(PrimaryAxisLabel(axisGroup.AxisIndex), AxisSummary(axisGroup.Primary));

        // Ordinals are taken from positions in AxisCollection before the primary axis is filtered
        // out, so they keep the primary's slot. With axes [P, A, B] and P primary, A and B get 1
        // and 2; with [A, P, B] they get 0 and 2.
        foreach ((ChartAxis axis, int ordinal) in axisGroup.AxisCollection
                     .Select((chartAxis, index) => (axis: chartAxis, ordinal: index))
                     .Where(ordinalAxis => ordinalAxis.axis != axisGroup.Primary))
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.BasicCollapsibleNode(OtherAxisLabel(axisGroup.AxisIndex, ordinal), AxisSummary(axis));
        }
    }

    // Every index other than X, not only Y, falls through to the Y labels, and the grid,
    // interlaced, primary and other-axis label helpers all share this rule.
    private static string MajorGridLabel(AxisIndex index) => index switch
    {
        AxisIndex.X => ChartText.Label_XAxisMajorGrid,
        _ => ChartText.Label_YAxisMajorGrid
    };

    private static string MinorGridLabel(AxisIndex index) => index switch
    {
        AxisIndex.X => ChartText.Label_XAxisMinorGrid,
        _ => ChartText.Label_YAxisMinorGrid
    };

    private static string InterlacedLabel(AxisIndex index) => index switch
    {
        AxisIndex.X => ChartText.Label_XAxisInterlaced,
        _ => ChartText.Label_YAxisInterlaced
    };

    // NullIfEmpty with the null-conditional Value gives either a plain string or null, so
    // AxisSummary can test the result directly.
    private static string AxisTitle(ChartAxis axis) => axis.Title.NullIfEmpty()?.Value;

    private static string PrimaryAxisLabel(AxisIndex index) => index switch
    {
        AxisIndex.X => ChartText.Label_PrimaryXAxis,
        _ => ChartText.Label_PrimaryYAxis
    };

    // The second argument receives the axis ordinal from AxisGroupSummary, and FormatLocal places
    // it into the localized template chosen for X or Y.
    private static string OtherAxisLabel(AxisIndex index, int axisCount) =>
        (index switch
        {
            AxisIndex.X => ChartText.Label_OtherXAxis,
            _ => ChartText.Label_OtherYAxis
        }).FormatLocal(axisCount);

    // The title and number formatting appear only when they are set, while display items and the
    // axis range are always present.
    private IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> AxisSummary(ChartAxis axis)
    {
        string title = AxisTitle(axis);
        if (title.IsNotEmpty())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_AxisTitle, new Web.Core.Models.Summaries.SummaryNodes.StringNode(title));
        }

        if (axis.ChartDisplayFormat is not null)
        {
            // Delegates to the injected builder, which is the only use of the field.
            yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_NumberFormatting, numberFormatSummaryBuilder.BuildTable(axis.ChartDisplayFormat));
        }

        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_DisplayItems, DisplayItemsSummary(axis));
        // Minimum, maximum and interval each show Auto when they are null.
        yield return new Web.Core.Models.Summaries.SummaryNodes.CategoryNode(ChartText.Label_AxisRange, new Web.Core.Models.Summaries.SummaryNodes.TableNode(
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Minimum, AutoIfNull(axis.Minimum)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Maximum, AutoIfNull(axis.Maximum)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_AxisInterval, AutoIfNull(axis.Interval))));
    }

    // Materialised with ToList so emptiness can be tested without running the iterator twice. When
    // no option is on, a single None value keeps the list from being empty.
    private static Web.Core.Models.Summaries.SummaryNodes.ListNode DisplayItemsSummary(ChartAxis axis)
    {
        List<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> displayItemsSummary = DisplayItemOptions(axis).ToList();

        return new Web.Core.Models.Summaries.SummaryNodes.ListNode(displayItemsSummary.Any() ? displayItemsSummary : [new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_None)]);
    }

    // Yields only the enabled options, in the order ticks, labels, logarithmic, reversed,
    // opposite. Each key is the property name, for example DisplayTicks.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> DisplayItemOptions(ChartAxis axis)
    {
        if (axis.DisplayTicks)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_DisplayTicks) { Key = nameof(axis.DisplayTicks) };
        }

        if (axis.DisplayLabels)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_ShowLabels) { Key = nameof(axis.DisplayLabels) };
        }

        if (axis.IsLogarithmic)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_AxisLogarithmic) { Key = nameof(axis.IsLogarithmic) };
        }

        if (axis.IsReversed)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_AxisReversed) { Key = nameof(axis.IsReversed) };
        }

        if (axis.IsOpposite)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_AxisOpposite) { Key = nameof(axis.IsOpposite) };
        }
    }

    // Uses the parameterless double.ToString, so the number follows the current culture; for
    // example, 2.5 may appear as 2,5.
    private static Web.Core.Models.Summaries.SummaryNodes.ValueNode AutoIfNull(double? value)
        => new(value?.ToString() ?? FrameworkScripts.CommonText.Label_Auto);

    // Produces one keyed collapsible node per series override, keyed by the dictionary key and
    // captioned by the cell set's tuple caption. The chart's own type is passed down for series
    // that have no type of their own.
    private static IReadOnlyList<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> SeriesAppearanceSummary(SeriesAppearanceContainer series, ChartType primaryChartType, CellSetResource cellSet)
        => series.Series.Select(kvp => new Web.Core.Models.Summaries.SummaryNodes.KeyedCollapsibleNode(kvp.Key, cellSet.TupleCaption(kvp.Key), SeriesAppearanceSettings(kvp.Value, primaryChartType))).ToList();

    // Lists only values the series sets itself, so a series with no overrides yields no rows.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyNode> SeriesAppearanceSettings(SeriesAppearance series, ChartType primaryChartType)
    {
        // The series' own type takes precedence, and otherwise the chart's type decides which
        // style options apply. A stored line style, marker or size is hidden when the effective
        // type does not support it.
        ChartType chartType = series.ChartType ?? primaryChartType;

        // The plot type row is shown only when the series overrides the type, not when it inherits
        // the chart's type.
        if (series.ChartType is not null)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_SeriesPlotType, ChartTypeSummary(series.ChartType.Value));
        }

        if (series.Color.IsNotEmpty())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(PelvazoChartText.Label_Color, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(series.Color));
        }

        // Line style and marker type are each listed only when set, and only when the effective
        // type supports line styles.
        if (chartType.SupportsLineStyles())
        {
            if (series.LineStyle is not null)
            {
                yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_LineStyle, LineStyleSummary(series.LineStyle));
            }

            if (series.MarkerType is not null)
            {
                yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_MarkerType, MarkerTypeSummary(series.MarkerType.Value));
            }
        }

        if (chartType.SupportsSeriesResizing())
        {
            if (series.Size is not null)
            {
                yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_Size, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(series.Size.Value.ToString()));
            }
        }

        if (series.Transparent is not null)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_Transparency, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(series.Transparent.Value));
        }

        if (series.LabelOptions is not null)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_ShowLabels, LabelOptionsSummary(series.LabelOptions.Value));
        }

        if (series.LabelColor.IsNotEmpty())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_LabelColor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(series.LabelColor));
        }
    }

    // Looks up the resource named Label_ followed by the enum name, so ChartType.Bubble reads
    // Label_Bubble. ResourceManager.GetString returns null when no such resource exists.
    private static Web.Core.Models.Summaries.SummaryNodes.ValueNode ChartTypeSummary(ChartType chartType)
        => new(Controls.UserControls.ResourceControls.Charts.ChartText.ResourceManager.GetString($"Label_{chartType}"));

    // Produces one keyed collapsible node per point override, captioned with the cell set's
    // address caption for its key.
    private static IReadOnlyList<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> PointsAppearanceSummary(PointAppearanceContainer points, CellSetResource cellSet)
        => points.Points.Select(kvp => new Web.Core.Models.Summaries.SummaryNodes.KeyedCollapsibleNode(kvp.Key, cellSet.AddressCaption(kvp.Key), PointAppearanceSettings(kvp.Value))).ToList();

    // As with series, only values the point sets itself are listed.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyNode> PointAppearanceSettings(PointAppearance point)
    {
        if (point.Color.IsNotEmpty())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(PelvazoChartText.Label_Color, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(point.Color));
        }

        if (point.MarkerType is not null)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_MarkerType, MarkerTypeSummary(point.MarkerType.Value));
        }

        if (point.Transparent is not null)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_Transparency, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(point.Transparent.Value));
        }

        if (point.LabelOptions is not null)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_ShowLabels, LabelOptionsSummary(point.LabelOptions.Value));
        }

        if (point.LabelColor.IsNotEmpty())
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_LabelColor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(point.LabelColor));
        }

        // The flag is listed only when it is true, so this row never shows false.
        if (point.IsExploded)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_Explode, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(point.IsExploded));
        }
    }

    // Called only for the two waterfall types, and the three colours are shown as stored.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyNode> ColorCodingSummary(ChartAppearanceSettings appearance) => [
        new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_IncreaseColor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.IncreaseColor)),
        new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_DecreaseColor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.DecreaseColor)),
        new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_TotalColor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.TotalColor)),
    ];

    // The stored list must match one of these sequences exactly, element by element and in length.
    // For example, [3, 4] gives Dash while [3, 4, 0] falls to Solid. A null list also falls to
    // Solid, since list patterns never match null.
    private static Web.Core.Models.Summaries.SummaryNodes.ValueNode LineStyleSummary(List<int> lineStyle) => new(lineStyle switch
    {
        [0, 3] => ChartText.LineStyle_Dot,
        [3, 4] => ChartText.LineStyle_Dash,
        [3, 4, 0, 4] => ChartText.LineStyle_DashDot,
        [6, 4] => ChartText.LineStyle_LongDash,
        [6, 4, 0, 4] => ChartText.LineStyle_LongDashDot,
        [6, 4, 0, 4, 0, 4] => ChartText.LineStyle_LongDashDotDot,
        _ => ChartText.LineStyle_Solid
    });

    // Follows the same lookup rule as ChartTypeSummary, using the MarkerType_ prefix.
    private static Web.Core.Models.Summaries.SummaryNodes.ValueNode MarkerTypeSummary(MarkerType markerType)
        => new(Controls.UserControls.ResourceControls.Charts.ChartText.ResourceManager.GetString($"MarkerType_{markerType}"));

    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyNode> AppearanceLabelsSummary(ChartAppearanceSettings appearance)
    {
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_ShowLabels, LabelOptionsSummary(appearance.LabelOptions));
        // UseChartColor takes precedence. Otherwise the stored label colour is shown, or the
        // default label when that colour is null, because ?? binds tighter than the conditional
        // operator.
        yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_LabelColor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(appearance.UseChartColor ? ChartText.Label_UseChartColor : appearance.LabelColor ?? ChartText.Label_Default));

        // Outside-label placement applies to both Pie and Donut; the total label applies to
        // Donut only.
        if (appearance.ChartType is ChartType.Donut or ChartType.Pie)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_PieLabelsOutside, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.LabelsOutsidePie));
        }

        if (appearance.ChartType is ChartType.Donut)
        {
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_ToggleTotalLabel, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(appearance.ShowTotalLabel));
        }
    }

    // Checks the three flags in a fixed order, Series, Category, Value, so Series with Value
    // yields two values in that order. Each value is keyed by the flag name and captioned with its
    // localized label.
    private static Web.Core.Models.Summaries.SummaryNodes.ISummaryNode LabelOptionsSummary(LabelOptions labelOptions)
    {
        IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ValueNode> FlagValue(LabelOptions flag, string caption) =>
            labelOptions.HasFlag(flag) ? [new Web.Core.Models.Summaries.SummaryNodes.ValueNode(flag.ToString()) { Key = flag.ToString(), Caption = caption }] : [];

        List<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> flags = [];
        flags.AddRange(FlagValue(LabelOptions.Series, ChartText.Label_Series));
        flags.AddRange(FlagValue(LabelOptions.Category, ChartText.Label_Category));
        flags.AddRange(FlagValue(LabelOptions.Value, ChartText.Label_Value));

        IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> flagNodes = flags;
        // When no flag is set the list is empty. Where NullIfEmpty then yields null, a single None
        // value stands in.
        return new Web.Core.Models.Summaries.SummaryNodes.ListNode(flagNodes.NullIfEmpty() ?? [new Web.Core.Models.Summaries.SummaryNodes.ValueNode(ChartText.Label_None)], true);
    }

    // Four switches are always shown, followed by the position rows from GeolocationData when they
    // apply.
    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.ISummaryNode> MapAppearanceSummary(MapAppearanceSettings map)
    {
        List<Web.Core.Models.Summaries.SummaryNodes.ITableRowNode> rows =
        [
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_ShowTiles, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(map.ShowTiles)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_ShowMissing, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(map.ShowMissing)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_AutoZoom, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(map.IsAutoZoom)),
            new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_ViewerZoom, new Web.Core.Models.Summaries.SummaryNodes.BooleanNode(map.AllowViewerZoom)),
        ];
        // Appends either zero or two position rows after the four fixed rows, so the table has
        // four or six rows.
        rows.AddRange(GeolocationData(map));

        yield return new Web.Core.Models.Summaries.SummaryNodes.TableNode(rows.ToArray());
    }

    private static IEnumerable<Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode> GeolocationData(MapAppearanceSettings map)
    {
        // The position is listed only when auto zoom is off and a current position exists, so with
        // auto zoom on a stored position is not shown.
        if (map is { IsAutoZoom: false, CurrentPosition: { } position })
        {
            // Formatted with the current culture so the decimal separator matches the user's
            // locale.
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_ZoomFactor, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(position.ZoomLevel.ToString(CultureInfo.CurrentCulture)));
            yield return new Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode(ChartText.Label_Coordinates, Coordinates(position.Coordinates));
        }
    }

    // Latitude and longitude are nested as two properties inside the single coordinates row, and
    // each is formatted with the current culture.
    private static Web.Core.Models.Summaries.SummaryNodes.ISummaryNode[] Coordinates(GeographicPoint coordinates) => [
        new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_Latitude, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(coordinates.Latitude.ToString(CultureInfo.CurrentCulture))),
        new Web.Core.Models.Summaries.SummaryNodes.PropertyNode(ChartText.Label_Longitude, new Web.Core.Models.Summaries.SummaryNodes.ValueNode(coordinates.Longitude.ToString(CultureInfo.CurrentCulture)))
    ];
}
