using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using Autofac.AttributeExtensions;
using Swashbuckle.Swagger;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api.ApiMethod;

namespace GarmeFen.Portal.Api.Configuration;

[SingleInstance(AsImplementedInterfaces = false)]
class ApplyDescriptionAttributesFilter : ISchemaFilter, IOperationFilter {

	/// <summary>
	/// Puts descriptions on the ApiMethodAttribute onto the summary/description properties of the operation.
	/// </summary>
	public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription) {

		//set the summary and longhand description on the method in Swagger
		var apiMethod = apiDescription.ActionDescriptor.GetCustomAttributes<ApiMethodAttribute>().FirstOrDefault();
		// Only the first ApiMethodAttribute supplies summary and description.
		if (apiMethod != null) {
			operation.summary     = apiMethod.Summary;
			operation.description = Format(apiMethod.Description);
		}

		//apply model descriptions on operation parameters
		foreach (HttpParameterDescriptor parameter in apiDescription.ActionDescriptor.GetParameters()) {

			// More than one Description on a parameter throws here.
			var descriptionAttribute = parameter.GetCustomAttributes<DescriptionAttribute>().SingleOrDefault();
			if (descriptionAttribute == null) continue;

			// Names match case-insensitively, since Swagger names can differ in case from the C#
			// parameter.
			var param = operation.parameters.FirstOrDefault(p => p.name.Equals(parameter.ParameterName, StringComparison.OrdinalIgnoreCase));
			if (param != null) param.description = Format(descriptionAttribute);

		}

	}

	/// <summary>
	/// Puts descriptions on class/properties onto the description properties of the definition in Swagger.
	/// </summary>
	public void Apply(Schema schema, SchemaRegistry schemaRegistry, Type type) {

		//set the description for a data-contract
		var descriptionAttribute = type.GetCustomAttribute<DescriptionAttribute>();
		if (descriptionAttribute != null) schema.description = Format(descriptionAttribute);

		// Constructor parameter descriptions are used only when there is exactly one constructor,
		// as with positional records.
		var constructorParameters = type.GetConstructors().SingleOrDefaultIfMore()?.GetParameters();

		//set descriptions for properties (and constructor params)
		if (schema.properties != null)
			foreach (var schemaProperty in schema.properties) {

				//check for a [Description] on a model property
				var descriptionAttrib = type.GetProperty(schemaProperty.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase)?.GetCustomAttribute<DescriptionAttribute>();

				// A property's own Description wins over one on the matching constructor
				// parameter.
				if (descriptionAttrib != null) {
					schemaProperty.Value.description = Format(descriptionAttrib);
					continue;
				}

				//check for a [Description] on a key required by the constructor
				var descriptionParam = constructorParameters?.SingleOrDefault(p => p.Name.Equals(schemaProperty.Key, StringComparison.OrdinalIgnoreCase));
				if (descriptionParam == null) continue;

				var descriptionParamAttrib = descriptionParam.GetCustomAttribute<DescriptionAttribute>();
				if (descriptionParamAttrib == null) continue;

				schemaProperty.Value.description = Format(descriptionParamAttrib);

			}

	}

	static string Format(DescriptionAttribute description)
		=> Format(description.Description);

	static string Format(string descriptionText) {
		// A null description stays null so Swagger omits it.
		if (descriptionText == null) return null;
		//CallerArgumentExpression triple-slash comments can contain unnecessary leading whitespace
		var lines = descriptionText.Split('\n').Select(l => l.TrimStart(' '));
		return lines.Join("\n");
	}

}
