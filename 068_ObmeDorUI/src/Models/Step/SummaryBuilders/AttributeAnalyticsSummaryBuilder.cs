/*
 * Turns an attribute's analytics settings into summary property nodes, yielded lazily in a fixed
 * order. Null references are left out, and so are the values Attribute display type, Key ordering
 * and Regular reporting. Disabled analytics yields at most the additional key columns, and only
 * when the caller asks for keys. Link reporting adds the chosen link template, or a custom-option
 * marker followed by the custom template text when that text is set.
 */
using ObmeDor.UI.Models.Pipeline;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Localization;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
	[SingleInstance(As = new[] { typeof(IAttributeAnalyticsSummaryBuilder) })]
	public class AttributeAnalyticsSummaryBuilder : IAttributeAnalyticsSummaryBuilder
	{
		public IEnumerable<ISummaryNode> Build(IAttributeAnalytics analytics, bool alwaysIncludeKeys)
		{
			if (!analytics.Enabled)
			{
				// The only output in the disabled case; with an empty key list or
				// alwaysIncludeKeys false, the sequence is empty.
				if (alwaysIncludeKeys && analytics.AdditionalKeyColumns.Any())
					yield return new PropertyNode(
						ColumnText.Label_AdditionalKeyColumns,
						new InlineListNode(true, analytics.AdditionalKeyColumns.Select(AdditionalKeyColumn)));

				yield break;
			}

			if (analytics.AttributeDisplayType != AttributeDisplayType.Attribute)
				yield return new PropertyNode(
					ColumnText.Label_AttributeDisplayType,
					new ValueNode(analytics.AttributeDisplayType.GetLocalized()));

			if (analytics.NameColumn != null)
				yield return new PropertyNode(
					ColumnText.Label_NameColumn,
					new StringNode(analytics.NameColumn.Name));

			if (analytics.OrderBy != OrderBy.Key)
				yield return new PropertyNode(
					ColumnText.Label_OrderBy,
					new ValueNode(analytics.OrderBy.GetLocalized()));

			if (analytics.OrderByAttribute != null)
				yield return new PropertyNode(
					ColumnText.Label_OrderByAttribute,
					new StringNode(analytics.OrderByAttribute.Name));

			if (analytics.PropertyOf != null)
				yield return new PropertyNode(
					ColumnText.Label_PropertyOf,
					new StringNode(analytics.PropertyOf.Name));

			if (analytics.ReportingType != ReportingType.Regular)
				yield return new PropertyNode(
					ColumnText.Label_ReportingType,
					new ValueNode(analytics.ReportingType.GetLocalized()));

			// When analytics is enabled, key columns appear whenever there are any, whatever
			// alwaysIncludeKeys says.
			if (analytics.AdditionalKeyColumns.Any())
				yield return new PropertyNode(
					ColumnText.Label_AdditionalKeyColumns,
					new InlineListNode(true, analytics.AdditionalKeyColumns.Select(AdditionalKeyColumn)));

			if (analytics.ReportingType == ReportingType.Link)
			{
				if (analytics.LinkTemplate != null)
				{
					yield return new PropertyNode(
						ColumnText.Label_LinkTemplate,
						new StringNode(analytics.LinkTemplate.Value));
				}
				else
				{
					// A null LinkTemplate counts as the custom option. The custom text follows
					// only when it is not null or empty, so the custom marker can appear alone.
					yield return new PropertyNode(
						ColumnText.Label_LinkTemplate,
						new ValueNode(ColumnText.LinkTemplate_CustomOption));

					if (!analytics.CustomLinkTemplate.IsNullOrEmpty())
					{
						yield return new PropertyNode(
							ColumnText.Label_LinkTemplateValue,
							new StringNode(analytics.CustomLinkTemplate));
					}
				}
			}
		}

		// Keys the list entry by column id and falls back to the column name when the id or its
		// value is null. For example, a column with no id named Region gets Region as both key and
		// value. The caption always shows the name.
		static ISummaryNode AdditionalKeyColumn(ILocalColumnReference column)
		{
			var columnName = column.ColumnId?.Value ?? column.Name.Value;

			return new ValueNode(columnName)
			{
				Key = columnName,
				Caption = column.Name
			};
		}
	}
}
