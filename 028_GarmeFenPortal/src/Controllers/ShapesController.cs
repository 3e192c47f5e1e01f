/*
 * Turns a JSON array of shape requests into one feature collection per request, each loaded by
 * resource id and the requested key property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    public class ShapesController : Controller
    {
        readonly IShapeLoader shapeLoader;

        public ShapesController(IShapeLoader shapeLoader) => this.shapeLoader = shapeLoader;

        /// <summary>
        /// The requests arrive as a JSON string argument. Select is deferred, so the loader runs
        /// only when the result sequence is enumerated.
        /// </summary>
        [PelvazoRoute(AllowViewer = true, OrganizationRoute = true), NoJson]
        public JsonNetResult<IEnumerable<ResourceFeatureCollection>> Shapes(string shapeRequestsJson) =>
            JsonNetResult.Create(JsonSerializerExtensions
                .PelvazoFromClientJson<ShapesRequest[]>(
                    shapeRequestsJson)
                .Select(r => {
                    var id = r.ResourceId;
                    return shapeLoader.GetFeatureCollection(
                        id,
                        r.KeyPropertyValues);
                }));
    }
    public class ShapesRequest
    {
        public Guid ResourceId { get; set; }
        /// <summary>
        /// Because this is a set, repeated key values in one request collapse into one.
        /// </summary>
        public HashSet<string> KeyPropertyValues { get; set; }
    }
}
