/*
 * Turns an ExpressionTemplate into plain summary objects for a client. It copies the name,
 * description, type icon class and help URL. It lists the parameters in FieldSorter order,
 * relative to the template's default field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.WebServices
{
	public class ExcludeInCloudAttribute : Attribute { }


	public class FunctionSummaryBuilder
	{
		private IFunctionHelpUrlBuilder _helpUrlBuilder;

		public FunctionSummaryBuilder(IFunctionHelpUrlBuilder helpUrlBuilder)
		{
			_helpUrlBuilder = helpUrlBuilder;
		}

		/// <summary>
		/// A type or field type without an image path gives a null icon class, because of the
		/// null-conditional. A parameter with no extended description gets an empty string, not
		/// null.
		/// </summary>
		public FunctionSummary Build(ExpressionTemplate function)
		{
			return new FunctionSummary
			{
				Name = function.Name.Value,
				Description = function.Description.Value,
				TypeIconClass = function.Type.GetImagePath()?.CssClass(),
				HelpUrl = _helpUrlBuilder.Build(function),
				Parameters = function.TemplateFields
					.OrderBy(t => t, new FieldSorter(function.DefaultField))
					.Select(kv => kv.Value)
					.Select(p => new FunctionParameterSummary
					{
						Name = p.Name.Value,
						Description = p.ExtendedDescription?.Value ?? string.Empty,
						Type = p.FieldType.GetLocalized(),
						TypeIconClass = p.FieldType.GetFieldImagePath()?.CssClass(),
						Optional = p.Optional
					})
					.ToList()
			};
		}
	}

	[Pelvazo.Attributes.UsedInTypeScript]
	public class FunctionSummary
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public string TypeIconClass { get; set; }

		public string HelpUrl { get; set; }

		public IEnumerable<FunctionParameterSummary> Parameters { get; set; }
	}

	[Pelvazo.Attributes.UsedInTypeScript]
	public class FunctionParameterSummary
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string Type { get; set; }
		public string TypeIconClass { get; set; }
		public bool Optional { get; set; }
	}
}
