/*
 * Returns summaries of the model's roles as JSON. The roles come from the sub-resource properties
 * provider, the summary factory turns them into view models, and the result is ordered by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ObmeDor.UI.Models.Security;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceSecurity)]
    [ResourceController]
    public class ModelRolesController : Controller
    {
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        private readonly IModelRoleSummaryViewModelsFactory _modelRoleSummaryViewModelsFactory;

        public ModelRolesController(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider, IModelRoleSummaryViewModelsFactory modelRoleSummaryViewModelsFactory)
        {
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _modelRoleSummaryViewModelsFactory = modelRoleSummaryViewModelsFactory;
        }

        public JsonNetResult<IEnumerable<ModelRoleSummaryViewModel>> Roles()
        {
            // AsEnumerable changes the static type from IOrderedEnumerable to IEnumerable. That
            // lets generic inference in JsonNetResult.Create match the declared return type, and
            // it does not affect the sort.
            var roles = _modelRoleSummaryViewModelsFactory.Create(_modelSubResourcePropertiesProvider.Roles)
                .OrderBy(p => p.Name)
                .AsEnumerable();
            return JsonNetResult.Create(roles);
        }
    }
}
