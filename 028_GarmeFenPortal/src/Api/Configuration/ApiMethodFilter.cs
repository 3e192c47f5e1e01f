using Autofac.AttributeExtensions;
using Swashbuckle.Swagger;
using System.Linq;
using System.Web.Http.Description;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Api.ApiMethod;

namespace GarmeFen.Portal.Api.Configuration;

[SingleInstance(AsImplementedInterfaces = false)]
public class ApiMethodFilter : IOperationFilter {

	public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription) {

		// Only explicit content types count; null ones are dropped, and none leaves the operation
		// unchanged.
		var possibleMediaTypes = apiDescription.ActionDescriptor.GetCustomAttributes<ApiMethodAttribute>().Select(m => m.ContentType).NotNull().ToList();

		if (!possibleMediaTypes.Any()) return;

		//this clears any json media-types which Swashbuckle adds by default
		operation.produces.ReplaceWith(possibleMediaTypes);

		// Without a 200 response there is no schema to adjust.
		var response200 = operation.responses.Get("200");
		if (response200 == null) return;

		//it's always a string, even if we only return binary media-types
		response200.schema.type = "string";

		//if we return a text based media-type, don't set this to binary
		if (possibleMediaTypes.None(t => t.StartsWith("text/")))
			//Swashbuckle will override this to "object" if it remains null
			response200.schema.format = "binary";

	}

}
