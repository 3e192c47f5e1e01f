/*
 * A Web API OData route for warehouse models. When building outgoing links, it produces the
 * per-model path itself from the model's resource properties. It falls back to standard OData link
 * generation only when that path cannot be built.
 */
using System.Linq;
using System.Net.Http;
using Microsoft.AspNet.OData.Routing;
using System;
using System.Collections.Generic;
using System.Web.Http.Routing;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using System.Web.Http.Dispatcher;
using Microsoft.AspNet.OData.Extensions;

namespace ObmeDor.UI.OData
{
    internal class ODataModelRoute : ODataRoute
    {
        private ODataModelPathBuilder pathBuilder;

        // The prefix is the one the route was mapped with (MapODataServiceRoute in ODataWebApiConfiguration).
        public ODataModelRoute(ODataModelRouteConstraint constraint, ODataModelPathBuilder pathBuilder)
            : base(ODataModelPathBuilder.WarehouseRouteTemplate, constraint)
        {
            this.pathBuilder = pathBuilder;
        }

        public override IHttpVirtualPathData GetVirtualPath(HttpRequestMessage request, IDictionary<string, object> values)
        {
            if (values == null)
            {
                return null;
            }
            // Follows the Web API convention of generating links only when the values carry the
            // httproute key, compared case-insensitively.
            if (!values.Keys.Contains(HttpRoute.HttpRouteKey, StringComparer.OrdinalIgnoreCase))
            {
                return null;
            }
            // For requests on a per-model basis, we generate the virtual path directly, otherwise defer to base implementation.
            var oDataPath = values.Get(ODataRouteConstants.ODataPath) as string;
            // Model properties set explicitly in the route values take precedence over those
            // stored on the request, so a link to another model can be built while serving this
            // one.
            var modelProperties = values.Get("ODataModelProperties") as ResourceProperties ?? request.Properties.Get("ODataModelProperties") as ResourceProperties;
            var path = GenerateLinkDirectly(modelProperties, oDataPath);
            return path ?? base.GetVirtualPath(request, values);
        }
    

        private HttpVirtualPathData GenerateLinkDirectly(ResourceProperties modelProperties, string odataPath)
        {
            string path = pathBuilder.Path(modelProperties, odataPath);
            if (path != null)
            {
                return new HttpVirtualPathData(this, path);
            }
            return null;
        }
    }
}
