/*
 * Returns the new-resource types that the ribbon should offer, as JSON for the TypeScript client.
 * AvailableItems keeps only items whose DisplayTargets include the Ribbon flag. HasFlag requires
 * every bit of Ribbon to be set, so items marked for other targets as well still appear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.DependencyResolution;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class NewResourceTypeController : Controller
    {
        private readonly AvailableNewResourcesTypeProvider _availableNewResourceTypeProvider;

        public NewResourceTypeController(AvailableNewResourcesTypeProvider availableNewResourceTypeProvider)
        {
            _availableNewResourceTypeProvider = availableNewResourceTypeProvider;
        }

        [HttpGet]
        public JsonNetResult<IEnumerable<IResourceSelectionItem>> AvailableItems()
        {
            return JsonNetResult.CreateForTypeScript(_availableNewResourceTypeProvider
                .AvailableItems.Where(i => i.DisplayTargets.HasFlag(ResourceSelectionDisplayTargets.Ribbon)));
        }
    }
}
