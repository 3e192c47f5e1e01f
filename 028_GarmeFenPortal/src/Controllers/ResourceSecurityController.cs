/*
 * Serves the security settings of one injected resource: it searches users and groups, reports the
 * resource's own policy and the principals of the policy it would inherit, and applies edits from
 * the client. Each policy read or write first checks that the caller can manage security on that
 * resource and throws a SecurityException if not. Principals are sent with their hash code, and
 * the update path matches that hash code plus the full name to find the same principal in the
 * policy. Overriding a policy on a resource that is not a policy root first clones the inherited
 * policy under a new id, so the edits go to the copy. Permission lists are limited to the explicit
 * actions authorized for resource permissions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Models.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers;

[ViewStateController]
[Lock(LockType.Read)]
public class ResourceSecurityController : Controller
{
    private readonly Resource                               _resource;
    private readonly ISecurityService                       _securityService;
    private readonly IFolderPermissionActionDisplayBuilder  _folderPermissionActionDisplayBuilder;
    private readonly IOrganization                          _organization;
    private readonly IPolicyAccess                          _policyAccess;
    private readonly ILicenseEnforcingPolicyReader          _policyReader;
    private readonly IPolicyHelper                          _policyHelper;
    private readonly IB2CDirectoryMasker                    _b2CDirectoryMasker;
    /// <summary>
    /// This is always the ResourcePermissionActionInfo singleton rather than an injected value. It
    /// supplies the action enum used to map and filter permissions.
    /// </summary>
    private readonly IPermissionActionInfo                  _resourcePermissionActionInfo;

    public ResourceSecurityController(Resource resource, ISecurityService securityService, IFolderPermissionActionDisplayBuilder folderPermissionActionDisplayBuilder, 
        IOrganization organization, IPolicyAccess policyAccess, ILicenseEnforcingPolicyReader policyReader, IPolicyHelper policyHelper, IB2CDirectoryMasker b2CDirectoryMasker)
    {
        _resource = resource;
        _securityService = securityService;
        _folderPermissionActionDisplayBuilder = folderPermissionActionDisplayBuilder;
        _organization = organization;
        _policyAccess = policyAccess;
        _policyReader = policyReader;
        _policyHelper = policyHelper;
        _b2CDirectoryMasker = b2CDirectoryMasker;
        _resourcePermissionActionInfo = ResourcePermissionActionInfo.Instance;
    }

    /// <summary>
    /// Users and groups are searched as one list. Matches are sorted by full name and sent with a
    /// masked directory description, so a query of "ann" returns both a user "Joanna" and a group
    /// "Planning".
    /// </summary>
    public JsonNetResult<IEnumerable<UserResult>> Search(string query) =>
        JsonNetResult.Create
        (
            _organization.AllUsers.Cast<SecurityPrincipal>().Concat(_organization.AllGroups)
               .Where(p => MatchingSearchTerm(p, query))
               .OrderBy(p => p.FullName)
               .Select(p => new UserResult(p, _b2CDirectoryMasker.MaskB2CDirectory(p.DirectoryDescription)))
        );

    /// <summary>
    /// NotNullOrEmpty drops a missing id or name, so neither can match. An empty query matches
    /// every principal that has any id or name, because every string contains the empty string.
    /// </summary>
    private static bool MatchingSearchTerm(SecurityPrincipal p, string query) => new[] { p.UserId, p.Name }.NotNullOrEmpty().Any(n => n.Contains(query, System.StringComparison.OrdinalIgnoreCase));

    public JsonNetResult<ResourcePolicyViewModel> ResourcePolicy()
    {
        var resourceProperties = _resource.Properties;
        // A missing resource produces a localized not-found error before any permission check
        // runs.
        if (null == resourceProperties)
        {
            throw new LocalizedException("Resource not found", GarmeFen.Portal.Pages.PageText.Message_NotFound);
        }

        if (!_securityService.CanManageSecurity(resourceProperties))
        {
            throw new SecurityException(resourceProperties, "No permission to manage resource security", SecurityText.PermissionDenied.FormatLocal(ResourcePermissionAction.Manage.GetLocalized()));
        }

        // The cast needs the concrete Policy type because UsersInPolicy and the view model read
        // members of that type.
        var policy = (Policy)resourceProperties.Policy;

        return JsonNetResult.Create
        (
            new ResourcePolicyViewModel
                (
                    policy.Id, 
                    string.Empty, 
                    AvailablePermissions, 
                    policy.HasViewerAccess, 
                    resourceProperties.PolicyRoot, 
                    UsersInPolicy(policy)
                )
        );
    }

    public JsonNetResult<List<UserViewModel>> InheritedUsers()
    {
        // The check is made on the resource itself, while the other actions check its Properties.
        if (!_securityService.CanManageSecurity(_resource))
        {
            throw new SecurityException(_resource.Properties, "No permission to manage resource security", SecurityText.PermissionDenied.FormatLocal(ResourcePermissionAction.Manage.GetLocalized()));
        }

        var inheritablePolicy = _resource.InheritablePolicy;
        return JsonNetResult.Create(UsersInPolicy(inheritablePolicy));
    }

    private List<UserViewModel> UsersInPolicy(Policy policy) => 
        _policyReader.MappedPrinciples(policy)
           .OrderBy(u => u as Group == null ? 1 : 0)
           .ThenBy(u => u.FullName)
           .Select(u => CreateUserViewModel(u, policy))
           .ToList();

    /// <summary>
    /// The class default is a read lock, and only this action takes a write lock, because it
    /// changes the policy.
    /// </summary>
    [Lock(LockType.Write)]
    public void UpdatePolicy(ResourcePolicyUpdateModel updateModel)
    {
        if (!_securityService.CanManageSecurity(_resource.Properties))
        {
            throw new SecurityException(_resource.Properties, "No permission to manage resource security", SettingsText.Message_InsufficientPermissionToManageResourceSecurity);
        }

        // When the policy is not overridden, a policy root goes back to inheriting, and any other
        // resource is left as it is.
        if (updateModel.IsOverridden)
        {
            var targetPolicy = _policyAccess.GetPolicyForWrite(_resource.PolicyId);
            // A resource that is not a policy root shares its parent's policy. It must get its own
            // cloned policy with a new id before edits, or the edits would reach the parent.
            if (!_resource.IsPolicyRoot)
            {
                var overriddenPolicy = PolicySerialization.CloneAndReplaceGuid(targetPolicy);
                _policyHelper.OverrideResourcePolicy(_resource, overriddenPolicy);
                targetPolicy = overriddenPolicy;
            }

            // Additions run before removals, so a principal that appears in both lists ends up
            // removed.
            foreach (var newUser in updateModel.NewOrModifiedUsers)
            {
                AddOrModifyUser(targetPolicy, newUser);
            }

            foreach (var removedUser in updateModel.RemovedUsers)
            {
                RemoveUser(targetPolicy, removedUser);
            }

            // The policy is assigned back to the resource only after all edits have been applied
            // to it.
            targetPolicy.HasViewerAccess = updateModel.HasViewerAccess;
            _resource.Policy = targetPolicy;
        }
        else if (_resource.IsPolicyRoot)
        {
            _resource.InheritPolicy();
        }
    }

    private void AddOrModifyUser(Policy policy, UserViewModel user)
    {
        // The code first looks for a principal already in the policy. If there is none, it
        // resolves one from the provider by user name, and a user who cannot be resolved is
        // skipped without an error.
        var principal = MatchingPrincipal(policy, user.FullName, user.HashCode) ?? SecurityPrincipal.FromProvider(user.UserName);
        if (principal != null)
        {
            // The client's role ids are joined with the required portal role permissions, so those
            // permissions are kept whatever the client sends.
            var permissions = new Permissions(user.RoleIds).Union(DefaultRolePermissions.RequiredPortalRolePermissions);
            policy.UserPermissionMapping.SetPermissions(principal, permissions);
        }
    }

    private void RemoveUser(Policy policy, RemovedUserClientModel user)
    {
        // Only principals already mapped in the policy can be removed; any other principal is
        // ignored.
        var principal = MatchingPrincipal(policy, user.FullName, user.HashCode);
        if (principal != null) policy.UserPermissionMapping.RemoveUser(principal);
    }

    private SecurityPrincipal MatchingPrincipal(Policy policy, string fullName, int hashCode) =>
        _policyReader.MappedPrinciples(policy).FirstOrDefault(p => p.FullName == fullName && p.GetHashCode() == hashCode);

    private UserViewModel CreateUserViewModel(SecurityPrincipal principal, Policy policy) =>
        new(principal.UserId, principal.FullName, principal.GetHashCode(), GetCurrentPermissions(principal, policy).Select(r => r.Id.ToString()).ToList(), false, false, false, _b2CDirectoryMasker.MaskB2CDirectory(principal.DirectoryDescription));

    /// <summary>
    /// Actions are sorted by localized name for display.
    /// </summary>
    private List<PermissionViewModel> AvailablePermissions =>
        AvailablePermissionActions.Select(_folderPermissionActionDisplayBuilder.BuildFolderPermissionItem)
                                  .OrderBy(i => i.LocalizedPermissionAction)
                                  .Select(CreatePermissionViewModel)
                                  .ToList();

    /// <summary>
    /// Each directly assigned action is mapped to the resource action enum. Actions that cannot be
    /// mapped become null and are dropped, and Intersect keeps only the available actions, in their
    /// assigned order.
    /// </summary>
    private List<PermissionViewModel> GetCurrentPermissions(SecurityPrincipal principal, Policy policy) =>
        _policyHelper.GetDirectlyAssignedFolderPermissions(principal, policy).Actions.Select(permissionAction => Permissions.PermissionActionToEnum(permissionAction, _resourcePermissionActionInfo.ActionsEnum))
                                                 .NotNull()
                                                 .Intersect(AvailablePermissionActions)
                                                 .Select(_folderPermissionActionDisplayBuilder.BuildFolderPermissionItem)
                                                 .Select(CreatePermissionViewModel)
                                                 .ToList();

    /// <summary>
    /// This is recomputed on every access.
    /// </summary>
    private IEnumerable<System.Enum> AvailablePermissionActions => Permissions.GetAuthorizedExplicitActionEnums(_resourcePermissionActionInfo);

    private static PermissionViewModel CreatePermissionViewModel(FolderPermissionActionDisplay permissionActionDisplay) =>
        new(permissionActionDisplay.PermissionActionId, permissionActionDisplay.LocalizedPermissionAction, permissionActionDisplay.LocalizedPermissionActionDescription);
}
