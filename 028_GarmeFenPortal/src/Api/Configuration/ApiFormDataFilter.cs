/*
 * Rewrites the Swagger operation for any action that carries form-data attributes. Each attribute
 * becomes a formData parameter, replacing whatever parameters Swashbuckle inferred, and the
 * operation then consumes only multipart/form-data.
 */
using System;
using System.Linq;
using System.Web.Http.Description;
using Autofac.AttributeExtensions;
using Swashbuckle.Swagger;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Api.Configuration;

[SingleInstance(AsImplementedInterfaces = false)]
public class ApiFormDataFilter : IOperationFilter {

	public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription) {
		var formParams = apiDescription.ActionDescriptor.GetCustomAttributes<PelvazoApiFormDataAttribute>();
		// Actions without the attribute keep their generated parameters and media types.
		if (!formParams.Any()) return;
		operation.parameters = formParams.Select(formParam => new Parameter {
			name        = formParam.Name,
			@in         = "formData",
			description = formParam.Description,
			required    = formParam.Required,
			schema      = formParam.IsFile ? null : schemaRegistry.GetOrRegister(formParam.Type),
			type        = formParam.IsFile ? "file" : null
		}).ToList();
		// Cleared first, so no default JSON type remains alongside multipart.
		operation.consumes.Clear();
		operation.consumes.Add("multipart/form-data");
	}

}
