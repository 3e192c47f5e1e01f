/*
 * Drops every Swagger path whose route carries a string featureSwitch data token naming a disabled
 * switch. Routes without that token stay listed. The path key is rebuilt with a leading slash and
 * no query string.
 */
using Autofac.AttributeExtensions;
using Swashbuckle.Swagger;
using System.Linq;
using System.Web.Http.Description;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Api.Configuration;

[SingleInstance(AsImplementedInterfaces = false)]
class FeatureSwitchedApiFilter : IDocumentFilter {

	private readonly IAvailableFeatureSwitches featureSwitches;

	public FeatureSwitchedApiFilter(IAvailableFeatureSwitches featureSwitches) {
		this.featureSwitches = featureSwitches;
	}

	public void Apply(SwaggerDocument swaggerDoc, SchemaRegistry schemaRegistry, IApiExplorer apiExplorer)
		=> apiExplorer.ApiDescriptions
			.Where(api => api.Route.DataTokens.Get("featureSwitch") is string featureSwitch && !featureSwitches.IsEnabled(featureSwitch))
			.ForEach(api => swaggerDoc.paths.Remove("/" + api.RelativePathSansQueryString()));

}
