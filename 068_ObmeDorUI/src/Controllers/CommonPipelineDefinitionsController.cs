/*
 * Lists, as JSON, the properties of every CommonPipelineDefinitionResource found below the current
 * model resource. A type filter limited to that one resource type is passed, with the model's id,
 * to the user resource service's descendant search. The results are then sorted by name and mapped
 * to view models.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Models.CommonPipelineDefinition;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class CommonPipelineDefinitionsController : System.Web.Mvc.Controller
    {
        private readonly IModelResource modelResource;
        private readonly IUserResourceService resourceService;

        public CommonPipelineDefinitionsController(
            IModelResource modelResource,
            IUserResourceService resourceService)
        {
            this.modelResource = modelResource;
            this.resourceService = resourceService;
        }

        public JsonNetResult<IEnumerable<CommonPipelineDefinitionPropertiesViewModel>> GetResourcesInModel()
        {
            // ToEnumerable wraps the single Type in a sequence, because the filter takes a
            // collection of types.
            var filter = new ResourceTypeFilter(typeof(CommonPipelineDefinitionResource).ToEnumerable());
            var resourceProperties = resourceService.SearchDescendantResourceProperties(modelResource.Id, filter);
            // Sorting uses the name's default culture value, so the order does not follow the
            // caller's language; the LINQ chain is deferred and only runs when the result is
            // enumerated.
            var viewModels = resourceProperties.OrderBy(r => r.Name.DefaultCultureValue).Select(
                            props => new CommonPipelineDefinitionPropertiesViewModel(props));

            return JsonNetResult.Create(viewModels);
        }
    }
}
