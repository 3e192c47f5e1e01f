/*
 * Sets up the public Web API: error handling, API versioning, attribute routes, resource
 * identifier binding, and versioned Swagger documentation with its UI. The host drives it through
 * three Configure overloads. One fills the HttpConfiguration, one maps the Swagger UI route, and
 * the one taking the OWIN app patches the explorer's endpoint paths and turns on the Swagger UI.
 * IResourceIdentifier parameters are bound by ResourceIdentifierModelBinder and described to
 * Swagger as plain strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Dispatcher;
using System.Web.Http.ModelBinding;
using System.Web.Http.Routing;
using Autofac;
using Autofac.AttributeExtensions;
using Microsoft.Web.Http.Description;
using Microsoft.Web.Http.Versioning;
using Newtonsoft.Json;
using Owin;
using Swashbuckle.Application;
using Swashbuckle.Swagger;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Api.Configuration
{
    [SingleInstance(As = new []{ typeof(IWebApiConfiguration) })]
    internal class PublicApiConfiguration : IWebApiConfiguration
    {
      private readonly ApplyDescriptionAttributesFilter descriptionAttributesFilter;
      private readonly FeatureSwitchedApiFilter featureSwitchedApiFilter;
      private readonly ApiMethodFilter apiMethodFilter;
      private readonly ApiFormDataFilter apiFormDataFilter;
      private readonly ResourceIdentifierModelBinder resourceIdentifierModelBinder;
      private readonly ApiErrorFilter errorFilter;
      // Catch-all route under which the Swagger UI serves its assets.
      private const string SwaggerUIPath = "api/ui/{*assetPath}";

      public PublicApiConfiguration(ApplyDescriptionAttributesFilter descriptionAttributesFilter, FeatureSwitchedApiFilter featureSwitchedApiFilter, ApiMethodFilter apiMethodFilter, ApiFormDataFilter apiFormDataFilter, ResourceIdentifierModelBinder resourceIdentifierModelBinder, ApiErrorFilter errorFilter)
      {
        this.descriptionAttributesFilter = descriptionAttributesFilter;
        this.featureSwitchedApiFilter = featureSwitchedApiFilter;
        this.apiMethodFilter = apiMethodFilter;
        this.apiFormDataFilter = apiFormDataFilter;
        this.resourceIdentifierModelBinder = resourceIdentifierModelBinder;
        this.errorFilter = errorFilter;
      }

      // For each endpoint whose IResourceIdentifier parameter comes from a trailing catch-all
      // route segment, appends "/{name}" to the documented path unless the path already ends with
      // it, and keeps any query part after it. For example, "api/items?x={x}" with parameter
      // "resource" becomes "api/items/{resource}?x={x}".
      private static void FixResourceIdentifierUrls(VersionedApiExplorer apiExplorer)
      {
        foreach (var endpoint in apiExplorer.ApiDescriptions.Flatten())
        {
          var resourceParam = ResourceParameter(endpoint);
          if (resourceParam != null && 
            RouteHasResourceCatchAll(endpoint, resourceParam) &&
            !UrlIncludesResource(endpoint, resourceParam))
          {
            var parts = endpoint.RelativePath.Split('?');
            // ElementAtOrDefault yields null when the path has no '?'.
            endpoint.RelativePath = (new[] { parts[0] + "/{" + resourceParam.Name + "}", parts.ElementAtOrDefault(1) }).NotNullOrEmpty().Join("?");
          }
        }
      }

      private static ApiParameterDescription ResourceParameter(ApiDescription endpoint)
      {
        // An endpoint with more than one IResourceIdentifier parameter makes SingleOrDefault
        // throw.
        return endpoint.ParameterDescriptions.SingleOrDefault(p => p.ParameterDescriptor.ParameterType == typeof(IResourceIdentifier));
      }

      private static bool RouteHasResourceCatchAll(ApiDescription endpoint, ApiParameterDescription resourceParam)
      {
        return endpoint.Route.RouteTemplate.EndsWith("{*" + resourceParam.Name + "}");
      }

      private static bool UrlIncludesResource(ApiDescription endpoint, ApiParameterDescription resourceParam)
      {
        return endpoint.RelativePath.EndsWith("{" + resourceParam.Name + "}");
      }

      void IWebApiConfiguration.Configure(ILifetimeScope applicationScope, HttpConfiguration webApiConfig)
      {
        webApiConfig.Filters.Add(errorFilter);

        // Requests without a version are served the default API version.
        webApiConfig.AddApiVersioning(o => o.AssumeDefaultVersionWhenUnspecified = true);

        webApiConfig.Services.Replace(typeof(IAssembliesResolver), new ImmediateAssemblyResolver(Assembly.GetExecutingAssembly()));

        var versionedConfig = new VersionedHttpConfiguration(webApiConfig);

        versionedConfig.AddVersionedApiExplorer(options =>
          {
            // 'v' is a literal prefix before the formatted version, and these group names become
            // the Swagger version names below.
            options.GroupNameFormat = "'v'V";
            options.SubstituteApiVersionInUrl = true;
          });

        versionedConfig.MapHttpAttributeRoutes();

        // ToList snapshots the providers so they can be removed while iterating; every provider
        // other than SimpleModelBinderProvider is dropped.
        foreach (var modelBinderProvider in webApiConfig.Services.GetModelBinderProviders().Where(p => !(p is SimpleModelBinderProvider)).ToList())
        {
          webApiConfig.Services.Remove(typeof(ModelBinderProvider), modelBinderProvider);
        }

        // SuppressPrefixCheck lets the binder run even when no value carries the parameter name as
        // a prefix.
        webApiConfig.Services.Add(
          typeof(ModelBinderProvider),
          new SimpleModelBinderProvider(typeof(IResourceIdentifier), resourceIdentifierModelBinder) { SuppressPrefixCheck = true });

        webApiConfig.Filters.Add(descriptionAttributesFilter);

        versionedConfig.EnableSwagger(c =>
          {
            var apiExplorer = new VersionedApiExplorer(versionedConfig);

            // An action appears in a Swagger document only when its group name equals the
            // requested version.
            c.MultipleApiVersions((api, version) => api.GetGroupName() == version, info =>
              {
                // Each explorer group is registered as a Swagger version, in the reverse of the
                // explorer's order.
                apiExplorer.ApiDescriptions.Reverse().ForEach(group => info.Version(group.Name, $"API v{group.ApiVersion}"));
              });

            c.GroupActionsBy(api => api.ActionDescriptor.ControllerDescriptor.ApiControllerName());
            c.DocumentFilter(() => featureSwitchedApiFilter);
            c.OperationFilter(() => apiMethodFilter);
            c.OperationFilter(() => apiFormDataFilter);
            c.OperationFilter(() => descriptionAttributesFilter);
            c.SchemaFilter(() => descriptionAttributesFilter);
            // Documented as a string, matching the Guid or path text the binder accepts.
            c.MapType<IResourceIdentifier>(() => new Schema { type = "string" });
          });
      }

      void IWebApiConfiguration.Configure(ILifetimeScope apiUrlScope, IRouteBuilder routeBuilder)
      {
        // Routes Swagger UI asset requests to the Index action of the Swagger controller.
        routeBuilder.MapRoute("Swagger UI", SwaggerUIPath, new
          {
            controller = "Swagger",
            action = "Index"
          });
      }

      void IWebApiConfiguration.Configure(IAppBuilder app, ILifetimeScope applicationScope, HttpConfiguration webApiConfig)
      {
        // Rewrites documented paths only, so routing itself is unchanged.
        FixResourceIdentifierUrls(webApiConfig.GetApiExplorer() as VersionedApiExplorer);

        app.EnableSwaggerUi(c =>
          {
            // The index page and stylesheet come from resources embedded in this assembly.
            c.CustomAsset("index", GetType().Assembly, "GarmeFen.Portal.Api.Configuration.ApiExplorer.html");
            c.InjectStylesheet(GetType().Assembly, "GarmeFen.Portal.Api.Configuration.ApiExplorer.css");

            c.DisableValidator();
            c.DocExpansion(DocExpansion.List);
            c.EnableDiscoveryUrlSelector();
          });
      }
    }
}
