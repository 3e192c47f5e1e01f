using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryPlaceholders;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.QueryDesign;

// The rest of QueryViewModelBuilder.Builder: the view models of one query part (a placeholder's tab), of a quick-access
// template and of a parameterizable template field.
public partial class QueryViewModelBuilder
{
	partial class Builder
	{
		/// <summary>
		/// The tab of a query part, as the Web Forms designer shows it (TypedQueryPlaceholder.CreateTab): caption and
		/// description in the helper's cube, the part's icon, and the resource a template or external part stands for.
		/// </summary>
		public QueryPartViewModel QueryPartViewModel(IQueryPart queryPart, PlaceholderHelper placeholderHelper)
		{
			var icon = QueryPartIconProvider.GetIconFullName(placeholderHelper.CubeDefinition, queryPart);
			return new QueryPartViewModel
			{
				Guid = queryPart.Guid,
				ResourceId = queryPart switch
				{
					TypedTemplateInstance templateInstance => templateInstance.TemplateResourceReference?.Id,
					IExternalQueryPartContainer external => external.ExternalResource?.Id,
					_ => null
				},
				IconUrl = icon == null ? null : _contentUrlResolver.Create(icon),
				Caption = queryPart.GetCaption(placeholderHelper.CubeDefinition, placeholderHelper.Query),
				Tooltip = queryPart.GetDescription(placeholderHelper.CubeDefinition, placeholderHelper.Query)
			};
		}

		/// <summary>One button of a placeholder's quick-access palette (PlaceholderTemplateInformationFactory).</summary>
		QuickAccessTemplateInfo QuickAccessTemplate(PlaceholderTemplateInformation information) => new QuickAccessTemplateInfo
		{
			ResourceId = information.Id,
			Caption = information.Name,
			Tooltip = information.ToolTip,
			IconUrl = information.Image == null ? null : _contentUrlResolver.Create(information.Image),
			IconName = information.IconName,
			AlternativeNames = information.AlternativeNames ?? new List<string>(),
			IsSymbol = information.IsSymbol
		};

		/// <summary>
		/// A numeric input: the instance value (or the field's default) read as a <typeparamref name="T"/> and shown
		/// multiplied by <paramref name="scale"/> (100 for a percentage); 0 when there is neither.
		/// </summary>
		static NumberInputFieldViewModel NumberInput<T>(TypedTemplateInstance templateInstance, KeyValuePair<string, ExpressionTemplateField> field, bool integer, double scale = 1)
		{
			var value = templateInstance.GetInstanceValue(field.Key) ?? field.Value.DefaultValue?.Value;
			return ResourceTemplateField(templateInstance, field, new NumberInputFieldViewModel(templateInstance.Guid, field)
			{
				Value = value == null ? 0 : scale * Convert.ToDouble((T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
				Integer = integer
			});
		}

		/// <summary>
		/// Sets the field's parameter: the field can be made a parameter of the resource, and is one when the template
		/// instance has a resource template field under its key (its name, description, control and range).
		/// </summary>
		static TViewModel ResourceTemplateField<TViewModel>(TypedTemplateInstance templateInstance, KeyValuePair<string, ExpressionTemplateField> field, TViewModel viewModel)
			where TViewModel : IParameterizableFieldViewModel
		{
			var parameter = templateInstance.ResourceTemplateFields.Where(f => f.Key == field.Key).Select(f => f.Value).FirstOrDefault();
			viewModel.Parameter = new QueryParameterViewModel
			{
				IsAllowed = true,
				IsEnabled = parameter != null,
				IsNumeric = viewModel is NumberInputFieldViewModel,
				Name = parameter?.Name?.Value,
				Description = parameter?.Description?.Value,
				ControlType = parameter?.UserInputType == ResourceTemplateFieldUserInputControlType.Slider ? QueryParameterControlType.Slider : QueryParameterControlType.SpinEdit,
				Minimum = parameter?.Minimum ?? 0,
				Maximum = parameter?.Maximum ?? 0
			};
			return viewModel;
		}
	}
}
