/*
 * Summarizes an expression template resource. The resource's generic property nodes come first,
 * followed by three categories: expressions, advanced options and fields. Each category holds a
 * table of property rows. Build hands the combined sequence to the resource node factory. The
 * categories are produced by iterators, so none of the row-building code runs until that sequence
 * is enumerated. Optional values that are empty produce no row, while the fields table gets one
 * row per template field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.NamedSet
{
	[ImplementationFor(typeof(ExpressionTemplate))]
    public class ExpressionTemplateSummaryBuilder : ResourceSummaryBuilder<ExpressionTemplate>
	{
		private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
		private readonly IResourceNodeFactory _resourceNodeFactory;

		public ExpressionTemplateSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesBuilder, IResourceNodeFactory resourceNodeFactory)
		{
			_propertiesBuilder = propertiesBuilder;
			_resourceNodeFactory = resourceNodeFactory;
		}

		protected override IResourceNode Build(ExpressionTemplate item, ISummaryResourceProvider resourceProvider)
		{
			return _resourceNodeFactory.Create(item, ResourceSummary(item));
		}

		private IEnumerable<ISummaryNode> ResourceSummary(ExpressionTemplate item)
		{
			return _propertiesBuilder.Build(item.Properties).Concat(BuildExpressionTemplate(item));
		}

		private IEnumerable<ISummaryNode> BuildExpressionTemplate(ExpressionTemplate expressionTemplate)
		{
			// The category order here is the order shown in the summary: expressions, then
			// advanced options, then fields.
			yield return new CategoryNode(ExpressionTemplateText.Label_Expressions,
				new TableNode(BuildExpressionsSummary(expressionTemplate))
			);

			var optionsTable = BuildOptionsSummary(expressionTemplate);

			yield return new CategoryNode(ExpressionTemplateText.Label_AdvancedOptions,
				new TableNode(optionsTable)
			);

			// Each template field becomes one row through BuildFieldSummary, which receives a key
			// along with the field; the key becomes the row's label.
			var fieldsTable = expressionTemplate.TemplateFields.Select(BuildFieldSummary);

			yield return new CategoryNode(ExpressionTemplateText.Label_Fields,
				new TableNode(fieldsTable)
			);
		}

		private static IEnumerable<PropertyRowNode> BuildExpressionsSummary(ExpressionTemplate expressionTemplate)
		{
			// The type row is left out for WithClause templates; every other template type shows
			// its localized type name.
			if (expressionTemplate.Type != TemplateType.WithClause)
			{
				yield return new PropertyRowNode(ExpressionTemplateText.Label_Type,
					new ValueNode((expressionTemplate.Type).GetLocalized())
				);
			}

			// The WITH and SELECT rows appear only when their text is not empty. A WithClause
			// template with neither therefore gets an empty expressions table.
			if (expressionTemplate.WithExpression.IsNotEmpty())
			{
				yield return new PropertyRowNode(ExpressionTemplateText.Label_WithExpression,
					new StringNode(expressionTemplate.WithExpression)
				);
			}

			if (expressionTemplate.SelectExpression.IsNotEmpty())
			{
				yield return new PropertyRowNode(ExpressionTemplateText.Label_SelectExpression,
					new StringNode(expressionTemplate.SelectExpression)
				);
			}
		}

		private static IEnumerable<PropertyRowNode> BuildOptionsSummary(ExpressionTemplate expressionTemplate)
		{
			// Both option rows are conditional, so a template with no abbreviated name and no
			// default field shows an empty advanced options table.
			if (expressionTemplate.AbbreviatedName.IsNotEmpty())
			{
				yield return new PropertyRowNode(ExpressionTemplateText.Label_AbbreviatedName,
					new StringNode(expressionTemplate.AbbreviatedName?.Value)
				);
			}

			if (expressionTemplate.DefaultField.IsNotEmpty())
			{
				yield return new PropertyRowNode(ExpressionTemplateText.Label_DefaultField,
					new ValueNode(expressionTemplate.DefaultField)
				);
			}
		}

		/// <summary>
		/// Each field row carries two properties: the field's name text and its localized field
		/// type.
		/// </summary>
		private static PropertyRowNode BuildFieldSummary(string key, ExpressionTemplateField field)
		{
			return new PropertyRowNode(key,
				new PropertyNode(ExpressionTemplateText.Label_Name,
					new StringNode(field.Name?.Value)
				),
				new PropertyNode(ExpressionTemplateText.Label_FieldType,
					new ValueNode((field.FieldType).GetLocalized())
				)
			);
		}
	}
}
