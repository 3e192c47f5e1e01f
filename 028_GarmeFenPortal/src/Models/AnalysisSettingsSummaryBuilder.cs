/*
 * Builds a summary tree describing how an analysis is set up: one "Data" category holding a single
 * table of property rows. The rows come lazily from BuildSettingsSummary in a fixed order: a
 * filter row for the columns axis, then the rows axis, then a summary-template row for each axis
 * in the same order, and an aggregate-position row last. Each axis row label is the axis name, a
 * space, then a localized label.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Models
{
    public class AnalysisSettingsSummaryBuilder
    {
        public IEnumerable<ISummaryNode> Build(Analysis analysis)
        {
            // BuildSettingsSummary is an iterator, so its body runs, and the analysis is read,
            // only when the row sequence is enumerated.
            yield return new CategoryNode(PivotTableText.Label_Data, new[] { new TableNode(BuildSettingsSummary(analysis)) });

        }

        private static IEnumerable<PropertyRowNode> BuildSettingsSummary(Analysis analysis)
        {
            yield return AxisFilter(analysis.AnalysisQuery.ColumnsAxis);
            yield return AxisFilter(analysis.AnalysisQuery.RowsAxis);
            yield return AxisSummary(analysis.AnalysisQuery.ColumnsAxis);
            yield return AxisSummary(analysis.AnalysisQuery.RowsAxis);
            // The aggregate-position row is left out for the default position, so a default
            // analysis yields exactly four rows.
            if (analysis.AggregatePosition != Pelvazo.XpressionGrid.AggregatePosition.Default)
                yield return AggregatePosition(analysis.AggregatePosition);
        }


        private static PropertyRowNode AxisFilter(Axis axis)
        {
            ISummaryNode filterNode = new ValueNode(CurrentTemplateFilter(axis));
            return new PropertyRowNode(axis.Name.Value + " " + ResourceSummaryText.Label_Filter, filterNode);
        }


        private static string CurrentTemplateFilter(Axis axis)
        {
            // The null-filter template is checked first. Without it the axis reports no filter
            // even if a zero-filter template is present. With null but no zero, it reports an
            // empty filter. With both, it reports empty-and-zero.
            if (!axis.TemplateInstances.Exists(t => t.TemplateInstance.TemplateResource.Id == SystemResources.AxisNullFilter))
                return ResourceSummaryText.Label_NoFilter;
            if (!axis.TemplateInstances.Exists(t => t.TemplateInstance.TemplateResource.Id == SystemResources.AxisZeroFilter))
                return ResourceSummaryText.Label_EmptyFilter;
            return ResourceSummaryText.Label_EmptyZeroFilter;
        }

        private static PropertyRowNode AxisSummary(Axis axis)
        {
            var summaryNodesQuery =
                axis.TemplateInstances.Where(t => QueryPart.IsSummaryTemplate(t)).ToList();

            // With no summary templates, a single "None" value keeps the row from showing an empty
            // list.
            ISummaryNode summaryNode = summaryNodesQuery.Any() ?
                (ISummaryNode)new InlineListNode(true, summaryNodesQuery.Select(t => new ValueNode(t.Name.Value)))
                :
                new InlineListNode(true, new ValueNode(CommonText.Label_None));

            return new PropertyRowNode(axis.Name.Value + " " + UserControlText.Label_Summary, summaryNode);
        }




        private static PropertyRowNode AggregatePosition(AggregatePosition aggregatePosition)
        {
            // Any position other than First, including Default if it were passed, shows the Last
            // tooltip.
            return new PropertyRowNode(ResourceSummaryText.Label_AggregatePosition,
                new ValueNode(aggregatePosition == Pelvazo.XpressionGrid.AggregatePosition.First ? CellSetText.Tooltip_AggregateFirst : CellSetText.Tooltip_AggregateLast));
        }
    }
}
