/*
 * Produces the summary nodes that describe a pipeline's analytics settings. Build yields at most
 * three nodes, in order. The first is a list of measure-group and dimension options. Next comes
 * the count-measure name, shown only when both the measure group and its count measure are on.
 * Last is a DAX category with one row per enabled tabular measure. Empty sequences become null, so
 * no empty category is emitted.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline {
    [SingleInstance(As = new[] { typeof(IPipelineReportingDesignSummaryBuilder) })]
    internal class PipelineReportingDesignSummaryBuilder : IPipelineReportingDesignSummaryBuilder {

        public IEnumerable<ISummaryNode> Build(IPipelineAnalytics item) {
            // The options always hold at least the measure-group and dimension flags, so this list
            // node is produced for every item.
            var options = MeasureAndDimensionOptions(item).NullIfEmpty()?.ToArray();
            if (options != null) {
                yield return new ListNode(options);
            }

            if (item is { MeasureGroupEnabled: true, CountMeasureEnabled: true }) {
                yield return new PropertyNode(PipelineText.ContextEditor_Analytics_MeasureGroup_CountMeasureName,
                    new StringNode(item.CountMeasureName.DefaultCultureValue));
            }

            var daxMeasureNodes = item.TabularAnalytics
                .Where(kvp => kvp.Value.Enabled)
                .Select(CreateDaxMeasureNode)
                .NullIfEmpty()?.ToArray();

            if (daxMeasureNodes != null) { 
                yield return new CategoryNode(PipelineText.Dax_Heading, daxMeasureNodes);
            }

        }

        // Child settings appear only under an enabled parent. With the measure group on, the count
        // measure off and the dimension off, the list holds three flags: measure group true, add
        // count measure false, dimension false.
        private static IEnumerable<ISummaryNode> MeasureAndDimensionOptions(IPipelineAnalytics item) {
            yield return new PropertyNode(PipelineText.ContextEditor_Analytics_MeasureGroup, new BooleanNode(item.MeasureGroupEnabled));
            if (item.MeasureGroupEnabled) {
                yield return new PropertyNode(PipelineText.ContextEditor_Analytics_MeasureGroup_AddCountMeasure, new BooleanNode(item.CountMeasureEnabled));
            }

            yield return new PropertyNode(PipelineText.ContextEditor_Analytics_Dimension, new BooleanNode(item.DimensionEnabled));

            if (item.DimensionEnabled) {
                yield return new PropertyNode(PipelineText.DimensionType, new ValueNode(item.DimensionType.GetLocalized()));
                yield return new PropertyNode(PipelineText.ContextEditor_Analytics_Dimension_LiteMode, new BooleanNode(item.DimensionAnalytics.LiteMode));
            }
        }

        private static CollectionItemRowNode CreateDaxMeasureNode(KeyValuePair<DaxMeasureId, ITabularDaxMeasureAnalytics> kvp) {
            var key = kvp.Key;
            var value = kvp.Value;

            // Each row is keyed by the string form of the measure id and titled with the measure
            // name. Its expression and format string become its properties.
            return new CollectionItemRowNode(key.Value.ToString(), value.MeasureName.Value,
                new PropertyNode(PipelineText.Dax_Column_Expression, new StringNode(value.Expression)),
                new PropertyNode(PipelineText.Dax_Column_FormatString, new StringNode(value.FormatString)));
        }
    }
}
