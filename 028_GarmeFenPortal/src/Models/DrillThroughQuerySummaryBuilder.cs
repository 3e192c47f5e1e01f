/*
 * Produces the query sections of a drill-through cell set's summary. Build first emits the nodes
 * that CellSetResource.FiltersAndSlicers combines from a filters category and a slicers category.
 * It then emits a Query category holding the measure group, the columns axis and the maximum row
 * count. The query parts are summarized by the injected root query-part builder against the
 * drill-through query's own query parts and the resource's properties.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using GarmeFen.Portal.Models.QueryParts;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models;

public class DrillThroughQuerySummaryBuilder : ICellSetQuerySummaryBuilder<DrillThroughCellSet>
{
    private readonly IRootQueryPartSummaryBuilder _queryPartSummaryBuilder;
    private readonly ISlicerSummaryBuilder _slicerSummaryBuilder;
    private readonly IFiltersSummaryBuilder _filtersSummaryBuilder;

    public DrillThroughQuerySummaryBuilder(IRootQueryPartSummaryBuilder queryPartSummaryBuilder, ISlicerSummaryBuilder slicerSummaryBuilder, IFiltersSummaryBuilder filtersSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
        _slicerSummaryBuilder = slicerSummaryBuilder;
        _filtersSummaryBuilder = filtersSummaryBuilder;
    }

    /// <summary>
    /// An iterator: the filter, slicer and query builders run only as the caller enumerates the
    /// result, and the Query category always comes last.
    /// </summary>
    public IEnumerable<ISummaryNode> Build(DrillThroughCellSet drillThrough)
    {
        foreach (var node in CellSetResource.FiltersAndSlicers<ISummaryNode>(ExternalFiltersSummary(drillThrough), SlicersSummary(drillThrough)))
        {
            yield return node;
        }

        yield return new CategoryNode(ResourceSummaryText.Label_Query, BuildQuerySummary(drillThrough));
    }

    /// <summary>
    /// The filter nodes are materialized with ToList before being wrapped. One Filters category is
    /// always yielded, even when it holds no nodes.
    /// </summary>
    private IEnumerable<ISummaryNode> ExternalFiltersSummary(DrillThroughCellSet drillThrough)
    {
        var filtersNodes = _filtersSummaryBuilder
            .Build(drillThrough, drillThrough.Filters, drillThrough.Properties)
            .ToList();

        yield return new CategoryNode(ResourceControlText.Label_Filters, filtersNodes);
    }

    /// <summary>
    /// The slicer rows are wrapped in a single table inside one Slicers category, which is always
    /// yielded.
    /// </summary>
    private IEnumerable<CategoryNode> SlicersSummary(DrillThroughCellSet drillThrough)
    {
        var slicerNodes = _slicerSummaryBuilder
            .Build(drillThrough, drillThrough.Slicers, drillThrough.Properties);

        yield return new CategoryNode(ResourceControlText.Label_Slicers,
            new[] { new TableNode(slicerNodes) });
    }

    /// <summary>
    /// Only the columns axis of the drill-through query is summarized. The row limit is shown as
    /// the plain ToString text of MaxRows.
    /// </summary>
    private IEnumerable<ISummaryNode> BuildQuerySummary(DrillThroughCellSet drillThrough)
    {
        yield return BuildMeasureGroupSummary(drillThrough.DrillThroughQuery.MeasureGroup, drillThrough.DrillThroughQuery, drillThrough.Properties);
        yield return BuildAxisSummary(drillThrough.DrillThroughQuery.ColumnsAxis, drillThrough.DrillThroughQuery, drillThrough.Properties);
        yield return new PropertyNode(DrillThroughCellSetText.Label_MaxResults, new ValueNode(drillThrough.DrillThroughQuery.MaxRows.ToString()));
    }

    /// <summary>
    /// The measure group's template-field node is labelled with the fixed measure-group text and
    /// holds the root builder's nodes as an array.
    /// </summary>
    private ISummaryNode BuildMeasureGroupSummary(MeasureGroup measureGroup, IMdxQuery mdxQuery, ResourceProperties resourceProperties)
    {
        var nodes = _queryPartSummaryBuilder.Build(measureGroup, null, mdxQuery.QueryParts, resourceProperties);
        return new TemplateFieldNode(DrillThroughCellSetText.Label_MeasureGroup, nodes.ToArray());
    }

    /// <summary>
    /// Each axis node is labelled with the axis's own name and holds the nodes built from its sets.
    /// </summary>
    private ISummaryNode BuildAxisSummary(Axis axis, IMdxQuery mdxQuery, ResourceProperties resourceProperties)
    {
        var nodes = _queryPartSummaryBuilder.Build(axis.Sets, null, mdxQuery.QueryParts, resourceProperties);
        return new TemplateFieldNode(axis.Name.Value, nodes.ToArray());
    }
}
