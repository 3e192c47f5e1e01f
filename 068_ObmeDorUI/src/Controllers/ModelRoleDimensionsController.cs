/*
 * Returns the injected model role's dimension permissions as JSON. Each entry maps one-to-one into
 * a ModelRoleDimensionPermissionsViewModel, in the order the role supplies them, with no sorting
 * or filtering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Role;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceSecurity)]
    [ResourceController]
    public class ModelRoleDimensionsController : Controller
    {
        private readonly IModelRole _role;

        public ModelRoleDimensionsController(IModelRole role)
        {
            _role = role;
        }

        public JsonNetResult<IEnumerable<ModelRoleDimensionPermissionsViewModel>> Load()
        {
            // Select is deferred, so CreateDimensionViewModel runs only when the sequence is
            // enumerated, not while Load executes.
            return JsonNetResult.Create(_role.Permissions.DimensionPermissions.Select(CreateDimensionViewModel));
        }
        
        private static ModelRoleDimensionPermissionsViewModel CreateDimensionViewModel(IModelRoleDimensionPermissions dimension)
        {
            return new ModelRoleDimensionPermissionsViewModel(dimension);
        }
    }
}
