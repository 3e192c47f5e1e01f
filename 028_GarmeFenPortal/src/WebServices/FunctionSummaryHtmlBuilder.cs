/*
 * Builds Web Forms controls that show a function's signature, description and parameter table.
 * Type display falls back from an image to localized bracketed text. CreateFunctionSummaryControls
 * is an iterator, so controls are created only when it is enumerated, and again on every
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Image = System.Web.UI.WebControls.Image;

namespace GarmeFen.Portal.WebServices
{
	public class FunctionSummaryHtmlBuilder
	{
		private IContentUrlResolver _contentUrlResolver;

		public FunctionSummaryHtmlBuilder(IContentUrlResolver contentUrlResolver)
		{
			_contentUrlResolver = contentUrlResolver;
		}

		public IEnumerable<Control> CreateFunctionSummaryControls(ExpressionTemplate function)
		{
			// The signature is always emitted. The description is skipped when it is empty. The
			// separator and table appear only when the function has template fields.
			yield return CreateSignatureWrapper(function);
			var description = DescriptionElement(function);
			if (description != null)
			{
				yield return description;
			}
			var parameterDescriptionsElement = GetParameterDescriptionsElement(function);
			if (parameterDescriptionsElement != null)
			{
				yield return new HtmlGenericControl("hr");
				yield return parameterDescriptionsElement;
			}
		}

		private HtmlGenericControl CreateSignatureWrapper(ExpressionTemplate function)
		{
			return new HtmlGenericControl("div")
			{
				Attributes = { ["class"] = "signature" },
				Controls =
				{
					ReturnTypeElement(function),
					FunctionNameElement(function)
				}
			};
		}

		private Control ReturnTypeElement(ExpressionTemplate function)
		{
			return GetTemplateTypeElement(function.Type);
		}

		private static HtmlGenericControl FunctionNameElement(ExpressionTemplate function)
		{
			return new HtmlGenericControl("span")
			{
				InnerText = function.Name.Value,
				Attributes = { ["class"] = "name" }
			};
		}

		private static HtmlGenericControl DescriptionElement(ExpressionTemplate function)
		{
			// Returning null here is the signal that makes CreateFunctionSummaryControls leave out
			// the description block.
			if (function.Description.IsNullOrEmpty()) { return null; }

			return new HtmlGenericControl("div")
			{
				InnerText = function.Description.Value,
				Attributes = { ["class"] = "description" }
			};
		}

		private Table GetParameterDescriptionsElement(ExpressionTemplate function)
		{
			// A function with no template fields gives null, which suppresses both the hr and the
			// table in the caller.
			if (function.TemplateFields.None())
			{
				return null;
			}

			var table = new Table();
			table.CssClass = "parameters";
			table.CellSpacing = table.CellPadding = 0;
			// Rows follow the same FieldSorter ordering that FunctionSummaryBuilder uses, with the
			// default field passed in.
			foreach (var p in function.TemplateFields.OrderBy(t => t, new FieldSorter(function.DefaultField)).Select(kv => kv.Value))
			{
				// All "@" characters are removed from the displayed name. For example, an optional
				// "@count" is shown as "count" followed by the localized optional label in
				// parentheses.
				var name = p.Name.Value.Replace("@", string.Empty);
				if (p.Optional)
				{
					name += " (" + ControlText.Label_Optional + ")";
				}
				var row = new TableRow();
				var nameCell = new TableCell();
				var fieldTypeCell = new TableCell();
				var descriptionCell = new TableCell();
				table.Rows.Add(row);
				row.Cells.Add(nameCell);
				row.Cells.Add(fieldTypeCell);
				row.Cells.Add(descriptionCell);
				nameCell.Controls.Add(new Label { Text = "<nobr><b>" + name + "</b></nobr>" });
				fieldTypeCell.Controls.Add(GetTemplateFieldTypeElement(p));
				descriptionCell.Controls.Add(new Label { Text = p.ExtendedDescription?.Value });
			}
			return table;
		}

		/// <summary>
		/// When the type has an image path, it is resolved to a content URL and shown as an image.
		/// Otherwise the localized type name is shown in square brackets.
		/// </summary>
		private Control GetTemplateTypeElement(TemplateType type)
		{
			var typeImagePath = type.GetImagePath();
			if (typeImagePath != null)
			{
				return new Image { ImageUrl = _contentUrlResolver.Create(typeImagePath) };
			}
			return new HtmlGenericControl("span") { InnerText = "[" + type.GetLocalized() + "]" };
		}

		private Control GetTemplateFieldTypeElement(ExpressionTemplateField parameter)
		{
			var fieldTypeImagePath = parameter.FieldType.GetFieldImagePath();
			if (fieldTypeImagePath != null)
			{
				// Field type icons are fixed at 16 by 16 pixels. The return type image in
				// GetTemplateTypeElement gets no size.
				return new Image { ImageUrl = _contentUrlResolver.Create(fieldTypeImagePath), Height = 16, Width = 16 };
			}

			// User input fields are labelled by their UserInputFieldType instead of the generic
			// field type, so the bracketed text names the specific input kind.
			var localized = parameter.FieldType == FieldType.UserInput ? parameter.UserInputFieldType.GetLocalized() : parameter.FieldType.GetLocalized();
			return new HtmlGenericControl("span") { InnerHtml = "<nobr>[" + localized + "]</nobr>" };
		}
	}
}
