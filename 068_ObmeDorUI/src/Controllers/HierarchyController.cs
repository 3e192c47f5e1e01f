/*
 * Serves the dimension hierarchies held by the injected pipeline's analytics, converting each into
 * a HierarchyViewModel and returning the sequence wrapped in a JsonNetResult.
 */
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using System.Web.Mvc;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.Write)]
    [ResourceController]
    [TypeScriptService]
    public class HierarchyController : Controller
    {
        private readonly IPipeline _pipeline;

        public HierarchyController(IPipeline pipeline)
        {
            _pipeline = pipeline;
        }

        public JsonNetResult<System.Collections.Generic.IEnumerable<HierarchyViewModel>> Hierarchies()
        {
            // The Select is lazy, so each HierarchyViewModel is built only when the sequence is
            // enumerated.
            return JsonNetResult.Create(_pipeline.Analytics.DimensionAnalytics.Hierarchies.Select(h => new HierarchyViewModel(h)));
        }
    }
}
