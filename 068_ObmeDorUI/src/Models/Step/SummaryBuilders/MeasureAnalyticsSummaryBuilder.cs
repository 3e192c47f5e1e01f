/*
 * Lists a measure's analytics settings as summary property nodes. Disabled analytics yields
 * nothing. Otherwise only settings that differ from Sum aggregation, a null name or format, or
 * being visible are yielded, in a fixed order.
 */
using ObmeDor.UI.Models.Pipeline;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
	[SingleInstance(As = new[] { typeof(IMeasureAnalyticsSummaryBuilder) })]
	public class MeasureAnalyticsSummaryBuilder : IMeasureAnalyticsSummaryBuilder
	{
		public IEnumerable<ISummaryNode> Build(IMeasureAnalytics analytics)
		{
			if (!analytics.Enabled)
				yield break;

			if (analytics.Name != null)
				yield return new PropertyNode(ColumnText.Title_Name, new ValueNode(analytics.Name));
			if (analytics.AggregationType != MeasureAggregationType.Sum)
				yield return new PropertyNode(ColumnText.Label_AggregationType, new ValueNode(analytics.AggregationType.GetLocalized()));
			if (analytics.FormatString != null)
				yield return new PropertyNode(ColumnText.Label_FormatString, new StringNode(analytics.FormatString));
			// Produced only when the measure is hidden, so the boolean node always carries true.
			if (analytics.IsHidden)
				yield return new PropertyNode(ColumnText.Label_IsHidden, new BooleanNode(analytics.IsHidden));
		}
	}
}
