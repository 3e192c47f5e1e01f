/*
 * Lists the injected model role's members as JSON, with one ModelRoleMemberViewModel per member in
 * the role's own order.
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
    public class ModelRoleMemberController : Controller
    {
        private readonly IModelRole _modelRole;

        public ModelRoleMemberController(IModelRole modelRole)
        {
            _modelRole = modelRole;
        }

        public JsonNetResult<IEnumerable<ModelRoleMemberViewModel>> Load()
        {
            // The projection is deferred LINQ, so view models are created only when the result is
            // enumerated; a role with no members yields an empty sequence.
            var viewModels = _modelRole.Members.Select(m => new ModelRoleMemberViewModel(m));
            return JsonNetResult.Create(viewModels);
        }
    }
}
