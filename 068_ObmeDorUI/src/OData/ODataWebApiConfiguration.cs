/*
 * Registers the OData route for Web API. It enables $count, $filter, $select and $orderby with no
 * cap on $top, maps the service route with per-request model services, and then replaces that
 * route with a custom model route under the same name. Each request builds its EDM model from the
 * published model stored in the request properties and from the signed-in user. An empty model
 * with a single container serves as the fallback.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Routing.Conventions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData;
using ServiceLifetime = Microsoft.OData.ServiceLifetime;
using Microsoft.OData.Edm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.UI.OData;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData
{
    [SingleInstance(As=new []{typeof(IWebApiConfiguration)})]
    class ODataWebApiConfiguration : IWebApiConfiguration
    {
        private ODataModelResolver _modelResolver;
        private ODataModelPathBuilder _pathBuilder;
        private IEdmModelProvider _edmModelProvider;
        private ISyncDirectoryAccess _directoryAccess;
        private ILogger _logger;

        private const string RouteName = "odata";

        public ODataWebApiConfiguration(ODataModelResolver modelResolver, ODataModelPathBuilder pathBuilder,IEdmModelProvider edmModelProvider, ISyncDirectoryAccess directoryAccess, ILogger logger)
        {
            _modelResolver = modelResolver;
            _pathBuilder = pathBuilder;
            _edmModelProvider = edmModelProvider;
            _directoryAccess = directoryAccess;
            _logger = logger;
        }

        public void Configure(HttpConfiguration configuration)
        {
            // MaxTop(null) removes the upper limit on $top.
            configuration.Count().Filter().Select().OrderBy().MaxTop(null);
            // The model factory closure captures CancellationToken.None, so model building for
            // requests is never cancelled through this token.
            CustomMapODataServiceRoute(configuration, CancellationToken.None);
        }

        private void CustomMapODataServiceRoute(HttpConfiguration configuration, CancellationToken cancellationToken)
        {
            configuration.MapODataServiceRoute(
                RouteName,
                ODataModelPathBuilder.WarehouseRouteTemplate,
                builder =>
                {
                    // The accessor is scoped so that each request's model factory reaches that
                    // request's message and properties.
                    builder.AddService<ODataRequestMessageAccessor>(ServiceLifetime.Scoped);

                    builder.AddService<MappedEdmModel>(ServiceLifetime.Scoped, sp =>
                    {
                        var accessor = sp.GetRequiredService<ODataRequestMessageAccessor>();
                        // The cast relies on an earlier step having stored the published model
                        // under "ODataPublishedModel". A missing key makes the properties
                        // dictionary throw when the model is first resolved.
                        var publishedModel = (ObmeDor.UI.Resources.PublishedModelResource)accessor.Request.Properties["ODataPublishedModel"];
                        // The chain maps the OWIN request principal to a directory user and asks
                        // the provider for that user's model. Or supplies EmptyModel as the
                        // fallback.
                        return accessor.Request.GetOwinContext().Maybe()
                                       .SelectMaybe(owin => owin.Request.User.Maybe())
                                       .Select(principal => _directoryAccess.GetPelvazoUser(principal.Identity))
                                       .Select(user => _edmModelProvider.GetModel(publishedModel, UserId.FromUser(user), cancellationToken))
                                       .Or((Func<MappedEdmModel>)EmptyModel);
                    });

                    // The IEdmModel service is read from the scoped MappedEdmModel, so both come
                    // from the same per-request resolution.
                    builder.AddService(ServiceLifetime.Scoped, sp => sp.GetRequiredService<MappedEdmModel>().Model);
                    builder.AddService(ServiceLifetime.Singleton, (sp) =>
                    {
                        var defaultRoutingConventions = ODataRoutingConventions.CreateDefault();
                        // Inserting at index 0 makes MatchAllRoutingConvention the first
                        // convention consulted, ahead of all the defaults.
                        defaultRoutingConventions.Insert(0, new MatchAllRoutingConvention());
                        return defaultRoutingConventions.ToList().AsEnumerable();
                    });
                });

            var modelRoute = new ODataModelRoute(new ODataModelRouteConstraint(_modelResolver, RouteName, _logger), _pathBuilder);
            modelRoute.OrganizationInParams();
            modelRoute.AllowApiUser();

            // MapODataServiceRoute has already added a route under RouteName. Removing it and
            // adding the custom route keeps the name that the OData services were registered
            // under.
            configuration.Routes.Remove(RouteName);
            configuration.Routes.Add(RouteName, modelRoute);
        }

        private static MappedEdmModel EmptyModel()
        {
            var model = new EdmModel();
            // The container gives the fallback model a valid root that has no entity sets.
            model.AddElement(new EdmEntityContainer("ns", "container"));
            return new MappedEdmModel(model, new EdmModelMapping());
        }
    }
}
