/*
 * Serves JSON to a client for listing and changing which users and groups hold which roles on
 * organization policies and on the global security policy. The search endpoints merge the
 * principal searcher's results, drop API users, sort them by full name and mask directory
 * descriptions. Policies and UsersAndGroups describe the policies the current user may manage and
 * the principals mapped on one of them, with CreateUserViewModel producing each principal entry.
 * The private update path loads a writable policy, checks permission, prunes deleted roles,
 * applies additions or changes and then removals, and finds principals again by the full name and
 * hash code that CreateUserViewModel put into the view model. The invite endpoints check
 * permission before handing off to the invitation service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.ApiIntegration;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core.Mvc;
using ILogger = Serilog.ILogger;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// All fields are readonly and set only in the constructor, so every result is computed from
    /// the injected services at call time.
    /// </summary>
    [TypeScriptService]
    public class UsersAndGroupsController : Controller
    {
        private readonly IUserProvider userProvider;
        private readonly ISecurityService securityService;
        private readonly IOrganizations organizations;
        private readonly IPolicyAccess policyAccess;
        private readonly IRoles roles;
        private readonly IRecipientSearcher principalSearcher;
        private readonly IMembershipCache membershipCache;
        /// <summary>
        /// Used by InvitePartner and Policies, whose partner invitations and current policy id
        /// always refer to this organization's root policy.
        /// </summary>
        private readonly IOrganization currentOrganization;
        private readonly ILicenseEnforcingPolicyReader policyReader;
        private readonly IUserInvitationEmailService userInvitations;
        private readonly IAuthenticationConfigurationManager authenticationConfigurationManager;
        private readonly IProfileDirectoryAccess profileDirectoryAccess;
        private readonly ILicenseStore licenseStore;
        /// <summary>
        /// Applied to every DirectoryDescription the controller returns, in Search, SearchUsers and
        /// CreateUserViewModel.
        /// </summary>
        private readonly IB2CDirectoryMasker b2CDirectoryMasker;
        private readonly ILogger logger;
        /// <summary>
        /// Read only by IsRoleAssignable, where it makes global roles unassignable.
        /// </summary>
        private readonly IIsInCloudSetting isInCloudSetting;

        public UsersAndGroupsController(
            IUserProvider userProvider,
            ISecurityService securityService,
            IOrganizations organizations,
            IPolicyAccess policyAccess,
            IRoles roles,
            IRecipientSearcher principalSearcher,
            IMembershipCache membershipCache,
            IOrganization currentOrganization,
            ILicenseEnforcingPolicyReader policyReader,
            IUserInvitationEmailService userInvitations,
            IAuthenticationConfigurationManager authenticationConfigurationManager,
            IProfileDirectoryAccess profileDirectoryAccess,
            ILicenseStore licenseStore,
            IB2CDirectoryMasker b2CDirectoryMasker,
            ILogger logger,
            IIsInCloudSetting isInCloudSetting)
        {
            this.userProvider = userProvider;
            this.securityService = securityService;
            this.organizations = organizations;
            this.policyAccess = policyAccess;
            this.roles = roles;
            this.principalSearcher = principalSearcher;
            this.membershipCache = membershipCache;
            this.currentOrganization = currentOrganization;
            this.policyReader = policyReader;
            this.userInvitations = userInvitations;
            this.authenticationConfigurationManager = authenticationConfigurationManager;
            this.profileDirectoryAccess = profileDirectoryAccess;
            this.licenseStore = licenseStore;
            this.b2CDirectoryMasker = b2CDirectoryMasker;
            this.logger = logger;
            this.isInCloudSetting = isInCloudSetting;
        }

        /// <summary>
        /// Users are cast to SecurityPrincipal so they can be concatenated with groups. The
        /// API-user filter applies only to the user half, and the single OrderBy interleaves groups
        /// and users by full name.
        /// </summary>
        public JsonNetResult<IEnumerable<UserResult>> Search(string query)
        {
            var users =
                principalSearcher.FindUsers(query).Cast<SecurityPrincipal>().Where(u => !(u.Id is ApiUserId))
                    .Concat(principalSearcher.FindGroups(query))
                    .OrderBy(p => p.FullName)
                    .Select(p => new UserResult(p, b2CDirectoryMasker.MaskB2CDirectory(p.DirectoryDescription)));
            return JsonNetResult.Create(users);
        }

        /// <summary>
        /// Same as Search but without groups, so no cast is needed before filtering out API users.
        /// </summary>
        public JsonNetResult<IEnumerable<UserResult>> SearchUsers(string query)
        {
            var users = principalSearcher.FindUsers(query).Where(u => !(u.Id is ApiUserId))
                .OrderBy(p => p.FullName)
                .Select(p => new UserResult(p, b2CDirectoryMasker.MaskB2CDirectory(p.DirectoryDescription)));
            return JsonNetResult.Create(users);
        }

        public JsonNetResult<OrganizationPoliciesViewModel> Policies()
        {
            // Partner email domains come from the stored license and are copied into a list for
            // the client.
            return JsonNetResult.Create(new OrganizationPoliciesViewModel
            {
                Policies = AccessiblePolicies(),
                CurrentOrganizationPolicyId = currentOrganization.RootPolicyId,
                PartnerEmailDomains = licenseStore.GetLicense().PartnerEmailDomains.ToList()
            });
        }

        private List<OrganizationPolicyViewModel> AccessiblePolicies()
        {
            // Only organizations where the current user holds ManageDataAccess are kept, and they
            // are sorted by name before mapping. The global policy is added afterwards, so when
            // present it is always last rather than sorted among them.
            var policies = organizations.AllOrganizations
                .Where(
                    org =>
                        securityService.CanPerform(org, OrganizationPermissionAction.ManageDataAccess,
                            userProvider.User))
                .OrderBy((o) => o.Name.Value).Select(o =>
                    new OrganizationPolicyViewModel(o.RootPolicy.Id, o.Name.Value,
                        GetAvailableRoles(o.RootPolicy).ToList(), o.RootPolicy.Value.HasViewerAccess)).ToList();

            // The global policy entry appears only for users allowed to manage global security.
            if (securityService.CanPerform(GlobalPermissionAction.ManageSecurity, userProvider.User))
            {
                var globalSecurityPolicy = PolicyHelper.Static.GlobalPolicy;
                policies.Add(new OrganizationPolicyViewModel(PolicyHelper.GlobalPolicyId,
                    SettingsText.Label_GlobalPolicy,
                    GetAvailableRoles(globalSecurityPolicy), globalSecurityPolicy.HasViewerAccess));
            }

            return policies;
        }

        public JsonNetResult<IEnumerable<UserViewModel>> UsersAndGroups(Guid policyId)
        {
            Policy policy = policyAccess.GetPolicyForRead(policyId);
            // A policy that cannot be read yields an empty list rather than an error.
            if (policy == null)
            {
                return JsonNetResult.Create(Enumerable.Empty<UserViewModel>());
            }
            
            // The 0/1 key puts groups before users and then sorts each part by name, so group
            // "Zeta" comes before user "Adam". ToList makes the list once, before the result is
            // created.
            return JsonNetResult.Create(policyReader.MappedPrinciples(policy)
                .OrderBy(u => u is Group ? 0 : 1)
                .ThenBy(u => u.FullName)
                .Where(u => !(u.Id is ApiUserId))
                .Select(u => CreateUserViewModel(u, policy)).ToList().AsEnumerable());
        }

        public void ClearMembershipCache()
        {
            membershipCache.Clear();
        }

        private Policy UpdatePolicy(PolicyUpdateModel updateModel)
        {
            // Returns null for a policy not available for writing. Both permission checks run
            // before any mutation, so a refused request leaves the policy untouched.
            Policy policy = policyAccess.GetPolicyForWrite(updateModel.PolicyId);
            if (policy == null)
            {
                return null;
            }

            if (policy.IsGlobalPolicy && !securityService.CanPerform(GlobalPermissionAction.ManageSecurity))
            {
                throw new SecurityException("User does not have permission to manage global security",
                    SettingsText.Message_InsufficientPermissionToManageGlobalSecurity);
            }

            if (policy.IsOrganizationPolicy && !securityService.CanPerform(policy.Organization.Value,
                OrganizationPermissionAction.ManageDataAccess, userProvider.User))
            {
                throw new SecurityException("User does not have permission to manage organization security",
                    SettingsText.Message_InsufficientPermissionToManageOrganizationSecurity);
            }

            // Mappings to roles that are no longer available for this policy are dropped before
            // the incoming changes are applied.
            policy.UserRoleMapping.RemoveDeletedRoles(roles.Available(policy));

            // Additions and changes run before removals, so a principal listed in both ends up
            // removed.
            foreach (UserViewModel u in updateModel.NewOrModifiedUsers)
            {
                AddOrModifyUser(policy, u);
            }

            foreach (RemovedUserClientModel u in updateModel.RemovedUsers)
            {
                RemoveUser(policy, u);
            }

            // The viewer-access flag is overwritten on every update, whatever the user lists
            // contain.
            policy.HasViewerAccess = updateModel.HasViewerAccess;

            return policy;
        }

        private void AddOrModifyUser(Policy policy, UserViewModel user)
        {
            // An existing principal only gets its roles replaced. A new one must first be resolved
            // by AddUser.
            SecurityPrincipal existingPrincipal = ExistingPrincipal(policy, user.FullName, user.HashCode);
            if (existingPrincipal == null)
            {
                AddUser(policy, user);
            }
            else
            {
                UpdateRoles(policy, user, existingPrincipal);
            }
        }

        private void AddUser(Policy policy, UserViewModel user)
        {
            // Throws a localized error when the principal cannot be resolved, for example when a
            // pending invite's UserName is not a GUID or its profile no longer matches.
            SecurityPrincipal p = FindUserSecurityPrincipal(user) ?? throw new LocalizedException(
                    $"Tried to save changes to a user ({user.FullName}) that doesn't exist",
                    string.Format(SettingsText.Error_InvitedUserNoLongerExists, user.FullName));

            logger.Information("Adding user: {FullName}", user.FullName);
            UpdateRoles(policy, user, p);
        }

        private SecurityPrincipal FindUserSecurityPrincipal(UserViewModel user)
        {
            // Pending invites are resolved through the profile directory. Every other user is
            // built from the provider user name.
            if (user.PendingInvite)
            {
                // UserName is the GUID id of the profile to be invited
                if (!Guid.TryParse(user.UserName, out var profileId))
                {
                    return null;
                }

                return profileDirectoryAccess.GetInvitedUserFromMatchedProfile(profileId);
            }
            return SecurityPrincipal.FromProvider(user.UserName);
        }


        private void UpdateRoles(Policy policy, UserViewModel user, SecurityPrincipal principal)
        {
            // Guid.Parse throws on a malformed id, while ids whose role cannot be read are dropped
            // without error.
            var assignedRoles = user.RoleIds
                .Select(id => this.roles.GetForRead(Guid.Parse(id)))
                .Where(r => r != null)
                .ToList();
            
            // The check looks at both sides: new roles containing the partner role, or a principal
            // already holding it. So a partner user's roles cannot be changed here at all, not
            // even to remove the partner role.
            if (assignedRoles.Any(r => r.IsBuiltInPartnerRole) || policy.UserRoleMapping[principal].Any(r => r.Value.IsBuiltInPartnerRole))
            {
                throw new SecurityException(
                    "Cannot assign Partner role to normal users or change partner user role assignment.",
                    SecurityText.Message_PartnerRoleAssignmentNotAllowed);
            }

            // The role names are attached as a structured log property (destructured) alongside
            // the user name.
            logger.ForContext("UserName", user.UserName).ForContext("Roles", assignedRoles.Select(r=>r.Name.Value), true).Information("Updating roles for user: {FullName}", user.FullName);
            // The whole filtered list is passed at once, so the roles sent by the client make up
            // the principal's full assignment on this policy.
            policy.UserRoleMapping.InitRoles(principal, assignedRoles);
        }

        private void RemoveUser(Policy policy, RemovedUserClientModel user)
        {
            // A principal not currently mapped on the policy, for example one already removed, is
            // skipped without error.
            SecurityPrincipal p = ExistingPrincipal(policy, user.FullName, user.HashCode);
            if (p != null)
            {
                logger.ForContext("PolicyId", policy.Id).Information("Removing user: {FullName}", user.FullName);
                policy.UserRoleMapping.RemoveUser(p);
            }
        }

        private SecurityPrincipal ExistingPrincipal(Policy policy, string fullName, int hashCode)
        {
            // Only principals already mapped on the policy can match. Both full name and hash code
            // must agree, which tells apart two principals with the same display name. The first
            // match is used.
            return policyReader.MappedPrinciples(policy).FirstOrDefault(p => p.FullName == fullName && p.GetHashCode() == hashCode);
        }

        private bool IsCurrentUserAccess(SecurityPrincipal principal, Policy policy)
        {
            // The order of checks matters. For an organization policy, a principal mapped in the
            // global policy yields false even when it is also the current user and mapped directly
            // here.
            if (IsOrgPolicyAndUserHasGlobalPolicyAccess(principal, policy))
            {
                return false;
            }

            if (IsOrgPolicyAndUserHadDirectAccessAndIsCurrentUser(principal, policy))
            {
                return true;
            }

            // On the global policy the flag depends only on whether the principal is the current
            // user.
            if (policy.IsGlobalPolicy && principal.Equals(userProvider.User))
            {
                return true;
            }
            return false;
        }

        private static bool IsOrgPolicyAndUserHasGlobalPolicyAccess(SecurityPrincipal principal, Policy policy)
        {
            return !policy.IsGlobalPolicy && PolicyHelper.Static.IsUserMappedInGlobalPolicy(principal);
        }

        private bool IsOrgPolicyAndUserHadDirectAccessAndIsCurrentUser(SecurityPrincipal principal, Policy policy)
        {
            // Requires a direct entry in this policy's user mapping; access through other routes
            // does not count.
            return !policy.IsGlobalPolicy && policy.UserRoleMapping.Users.Contains(principal) && principal.Equals(userProvider.User);
        }

        private List<Models.Security.RoleViewModel> GetAvailableRoles(Policy policy)
        {
            // Built-in viewer and API-user roles are hidden. The partner role stays listed but is
            // marked non-assignable by CreateRoleViewModel.
            var availableRoles = roles.Available(policy)
                .Where(r => !r.IsBuiltInViewerRole && !r.IsBuiltInApiUserRole)
                .Select(CreateRoleViewModel)
                .OrderBy((r) => r.Name)
                .ToList();
            return availableRoles;
        }

        private static List<Role> GetMappedRoles(SecurityPrincipal member, Policy policy)
        {
            // Only directly assigned roles are included, and duplicates with the same Id are
            // collapsed to one entry.
            IEnumerable<Role> directlyMappedRoles =
                PolicyHelper.Static.GetDirectlyAssignedRoles(member, policy)
                    .DistinctBy(r => r.Id);

            return directlyMappedRoles.ToList();
        }

        private Models.Security.RoleViewModel CreateRoleViewModel(Role r)
        {
            return new Models.Security.RoleViewModel(r.Id.ToString(), r.LocalizedName, IsRoleAssignable(r));
        }

        private bool IsRoleAssignable(Role r)
        {
            // The partner role is never assignable. A global role is assignable only when not
            // running in the cloud, so in the cloud a global role gives false and otherwise true.
            return !r.IsBuiltInPartnerRole && (!r.Global || !isInCloudSetting.Value);
        }

        public async Task<JsonNetResult<UserViewModel>> Invite(string emailAddress, Guid policyId, string[] roleIds)
        {
            // GetPolicyById throws ArgumentException for an unknown policy id before any
            // permission check or invitation happens.
            Policy policy = GetPolicyById(policyId);
            User invited = await InviteUserForPolicy(emailAddress, roleIds, policy);
            return JsonNetResult.Create(CreateUserViewModel(invited, policy));
        }

        private async Task<User> InviteUserForPolicy(string emailAddress, string[] roleIds, Policy policy)
        {
            // The global policy requires ManageSecurity. Otherwise the policy's organization is
            // loaded and ManageDataAccess on it is required. In both branches a malformed role id
            // makes Guid.Parse throw when the sequence is read.
            if (policy.IsGlobalPolicy)
            {
                securityService.EnsureCanPerform(GlobalPermissionAction.ManageSecurity, userProvider.User);
                return await userInvitations.InviteUserForGlobalPolicy(emailAddress, roleIds.Select(Guid.Parse), policy);
            }
            else
            {
                Organization org = organizations.GetOrganization(policy.Organization.Id);
                securityService.EnsureCanPerform(org, OrganizationPermissionAction.ManageDataAccess,
                    userProvider.User);
                return await userInvitations.InviteUserForOrg(emailAddress, roleIds.Select(Guid.Parse), org);
            }
        }

        public async Task<JsonNetResult<UserViewModel>> InvitePartner(string userName, string partnerEmailDomain)
        {
            // Partners are always invited into the current organization, and the returned view
            // model is built against that organization's root policy.
            securityService.EnsureCanPerform(currentOrganization, OrganizationPermissionAction.ManageDataAccess, userProvider.User);
            User invitedPartnerUser = await userInvitations.InvitePartner(userName, partnerEmailDomain);
            return JsonNetResult.Create(
                CreateUserViewModel(invitedPartnerUser, GetPolicyById(currentOrganization.RootPolicyId)));
        }

        private Policy GetPolicyById(Guid policy)
        {
            return policyAccess.GetPolicyForRead(policy) ??
                   throw new ArgumentException($"Cannot find policy for {policy}", nameof(policy));
        }

        private UserViewModel CreateUserViewModel(SecurityPrincipal principal, Policy policy)
        {
            List<Role> mappedRoles = GetMappedRoles(principal, policy);
            var roleIds = mappedRoles.Select(r => r.Id.ToString()).ToList();
            // The hash code stored here is what ExistingPrincipal later compares to find this
            // principal again during an update. isPartner is derived from the directly mapped
            // roles.
            return new UserViewModel(userName: principal.UserId, fullName: principal.FullName,
                hashCode: principal.GetHashCode(), roleIds: roleIds,
                isCurrentUserAccess: IsCurrentUserAccess(principal, policy),
                isPartner: mappedRoles.Any(r => r.IsBuiltInPartnerRole),
                pendingInvite: principal.IsInvitedUser,
                directoryDescription: b2CDirectoryMasker.MaskB2CDirectory(principal.DirectoryDescription));
        }

        public JsonNetResult<AuthenticationProtocol> GetAuthenticationProtocol()
        {
            // The current authentication configuration is converted through the view model, and
            // only its protocol is returned.
            var authenticationProtocol = SecurityConfigurationViewModel.FromServerModel(authenticationConfigurationManager.CurrentConfiguration()).AuthenticationProtocol;
                return JsonNetResult.Create(authenticationProtocol);
        }
    }
}
