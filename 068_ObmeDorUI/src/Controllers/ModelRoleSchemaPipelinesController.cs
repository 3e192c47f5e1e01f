/*
 * Returns the role's schema pipeline permissions as view models, sorted by name while ignoring
 * case.
 */
using System;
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
    public class ModelRoleSchemaPipelinesController : Controller
    {
        private readonly IModelRole _modelRole;

        public ModelRoleSchemaPipelinesController(IModelRole modelRole)
        {
            _modelRole = modelRole;
        }

        public JsonNetResult<IEnumerable<RoleSchemaPipelineViewModel>> Load()
        {
            // OrdinalIgnoreCase puts "alpha" before "Beta", whereas a case-sensitive ordinal sort
            // would put "Beta" first. The explicit type argument on Create below keeps the result
            // typed as IEnumerable rather than IOrderedEnumerable.
            var viewModels = _modelRole.Permissions.SchemaPermissions.Pipelines
                .Select(p => new RoleSchemaPipelineViewModel(p))
                .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase);
            return JsonNetResult.Create<IEnumerable<RoleSchemaPipelineViewModel>>(viewModels);
        }
    }
}
