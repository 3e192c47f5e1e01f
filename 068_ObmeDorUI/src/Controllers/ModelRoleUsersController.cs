/*
 * Expands the role's resolved members into the users they resolve to. Each user is tagged with the
 * member and the security provider it came from, and the flat list is returned sorted by user.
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
    public class ModelRoleUsersController : Controller
    {
        private readonly IModelRole _modelRole;
        private readonly IModelSecurityProviders _modelSecurityProviders;

        public ModelRoleUsersController(IModelRole modelRole, IModelSecurityProviders modelSecurityProviders)
        {
            _modelRole = modelRole;
            _modelSecurityProviders = modelSecurityProviders;
        }

        public JsonNetResult<IReadOnlyList<ModelRoleUserViewModel>> Load()
        {
            // When the role has no resolved members there is nothing to expand, so an empty list
            // is returned instead of dereferencing null.
            if (_modelRole.ResolvedMembers == null)
            {
                return JsonNetResult.Create((IReadOnlyList<ModelRoleUserViewModel>) new List<ModelRoleUserViewModel>());
            }

            // ToList materialises the sorted rows so the result can be cast to IReadOnlyList.
            // SelectMany merges every member's rows before OrderBy sorts the whole list.
            var result = _modelRole.ResolvedMembers.ResolvedMembers.SelectMany(UsersForMember)
                .OrderBy(u => u.User)
                .ToList();
            return JsonNetResult.Create((IReadOnlyList<ModelRoleUserViewModel>) result);
        }

        private IEnumerable<ModelRoleUserViewModel> UsersForMember(ResolvedModelRoleMember member)
        {
            var provider = _modelSecurityProviders.GetSecurityProvider(member.Member.Provider);
            // A member whose provider cannot be found contributes no rows. For example, a member
            // resolving to three users under a known provider gives three rows, all with the same
            // member and provider names.
            if (provider == null)
            {
                return Enumerable.Empty<ModelRoleUserViewModel>();
            }

            return member.ResolutionResult.Select(
                u => new ModelRoleUserViewModel(u.FriendlyName, member.Member.FriendlyName, provider.Name));
        }
    }
}
