/*
 * Serves the role administration screen for the current organization. GetRoles builds a JSON model
 * of the organization's visible roles, with their global and folder permission flags, plus the
 * catalogue of permissions the client can show. SaveRoles writes back edited, new and deleted
 * roles. Both actions first check that the calling user holds the organization Administration
 * permission. Permission types come from PermissionTypesDataSource, and the IsPermissionReadOnly
 * rules apply both when flags are built for the client and when a save is filtered. A role whose
 * save or delete throws SecurityException is reported back by id and does not stop the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    [PelvazoRoute(OrganizationRoute = true)]
    public class RolesManagementController : Controller
    {
        private readonly IRoles _roles;
        private readonly IUserProvider _user;
        private readonly IOrganizationSource _organization;
        private readonly ILicensedFeaturesProvider _licensedFeatures;
        private readonly OrganizationPermissionActionInfo _organizationPermissions;
        private readonly ResourceDesignPermissionActionInfo _resourceDesignPermissions;
        private readonly PartnerPermissionActionInfo _partnerPermissions;
        private readonly ResourcePermissionActionInfo _folderPermissions;
        private readonly ISecurityService _securityService;
        private readonly Serilog.ILogger _log;
        private readonly Licensing.LicenseProvider.ILicenseStore _licenseStore;

        public RolesManagementController(
            IRoles roles,
            IUserProvider user,
            IOrganizationSource organization,
            ILicensedFeaturesProvider licensedFeatures,
            OrganizationPermissionActionInfo organizationPermissions,
            ResourceDesignPermissionActionInfo resourceDesignPermissions,
            PartnerPermissionActionInfo partnerPermissions,
            ResourcePermissionActionInfo folderPermissions,
            ISecurityService securityService, 
            Serilog.ILogger log,
            Licensing.LicenseProvider.ILicenseStore licenseStore)
        {
            _roles = roles;
            _user = user;
            _organization = organization;
            _licensedFeatures = licensedFeatures;
            _organizationPermissions = organizationPermissions;
            _resourceDesignPermissions = resourceDesignPermissions;
            _partnerPermissions = partnerPermissions;
            _folderPermissions = folderPermissions;
            _securityService = securityService;
            _log = log;
            _licenseStore = licenseStore;
        }

        public JsonNetResult<RolesManagementViewModel> GetRoles()
        {
            // This guard runs before any role data is read, and SaveRoles repeats the same check.
            _securityService.EnsureCanPerform(_organization.Organization, OrganizationPermissionAction.Administration, _user.User);

            return JsonNetResult.Create(new RolesManagementViewModel
            {
                Roles = RoleViewModels(),
                AvailableGlobalPermissionTypes = AvailableGlobalPermissionTypes(),
                AvailableFolderPermissions = AvailableFolderPermissions()
            });
        }

        private List<RoleViewModel> RoleViewModels()
        {
            // Every permission type's actions are flattened into one sequence, so each role gets
            // one flag per displayed global action. The query is deferred, so it runs again for
            // every role, and PermissionTypesDataSource reads the license again on each run.
            var displayedGlobalPermissions = PermissionTypesDataSource.SelectMany(Permissions.GetAuthorizedExplicitActionEnums);
            var displayedFolderPermissions = DisplayedFolderPermissions();

            return DisplayedRoles().Select(role => new RoleViewModel
            {
                RoleId = role.Id,
                Caption = role.LocalizedName,
                GlobalPermissions = displayedGlobalPermissions.Select(action => CreateClientPermission(action, role)).ToList(),
                FolderPermissions = displayedFolderPermissions.Select(permission => CreateClientFolderPermission(permission, role)).ToList(),
                Changeable = CanChangeRole(role)
            }).ToList();
        }

        /// <summary>
        /// Roles flagged IsHiddenRole are left out of the model sent to the client.
        /// </summary>
        private List<Role> DisplayedRoles() => _roles.Organization(_organization.Organization.TypedId).Where(r => !r.IsHiddenRole).ToList();

        /// <summary>
        /// The catalogue is sorted by localized caption, so its order follows the current culture's
        /// text.
        /// </summary>
        private List<AvailableFolderPermission> AvailableFolderPermissions() => DisplayedFolderPermissions()
            .Select(BuildFolderPermissionItem)
            .OrderBy(p => p.Caption)
            .ToList();

        private List<AvailableGlobalPermissionType> AvailableGlobalPermissionTypes()
        {
            // There is one entry per permission type yielded by PermissionTypesDataSource, each
            // listing its authorized explicit actions sorted by caption, so partner permissions
            // appear only when that source yields them.
            return PermissionTypesDataSource.Select(type => new AvailableGlobalPermissionType
            {
                Caption = type.LocalizedPermissionsName,
                Description = type.LocalizedPermissionsDescription,
                AvailablePermissions = Permissions.GetAuthorizedExplicitActionEnums(type)
                    .Select(CreateClientAction)
                    .OrderBy(i => i.Caption)
                    .ToList()
            }).ToList();
        }

        /// <summary>
        /// For each updated role, the role is loaded for write or, if none exists for its id, built
        /// new under the current organization. Deletions are handled after all updates. Roles are
        /// handled one by one, so a failure on one does not stop the others.
        /// </summary>
        public JsonNetResult<RolesSaveResult> SaveRoles(RolesUpdate update)
        {
            _securityService.EnsureCanPerform(_organization.Organization, OrganizationPermissionAction.Administration, _user.User);

            var unsavedRoles = new List<Guid>();

            foreach (var updatedRole in update.UpdatedRoles)
            {
                // A null here means there is no stored role with this id, and that decides between
                // Create and Save below.
                var roleForWrite = _roles.GetForWrite(updatedRole.RoleId);
                var role = roleForWrite ?? Role.New(_organization.Organization, updatedRole.RoleId);
                // Built-in admin and partner roles are skipped silently and are not listed as
                // unsaved.
                if (!CanChangeRole(role)) continue;

                // Only the default-culture name is set from the caption.
                role.Name.SetDefaultCultureValue(updatedRole.Caption);

                // An action is kept if the client allowed it and it is not read-only for this
                // role, or if it is in DependantReadOnlyPermissions, whatever its Allowed flag.
                // For example, AddWorkArea sent with Allowed=false is kept, while AddOrganization
                // sent with Allowed=true is dropped. For the default viewer role, allowed actions
                // outside the viewer defaults are dropped.
                var allowedActions = updatedRole.GlobalPermissions.Where(action => (
                    action.Allowed && !IsPermissionReadOnly(role, action.Action)) ||
                    DependantReadOnlyPermissions.Actions.Contains(action.Action))
                    .Select(a => a.Action).ToHashSet();

                // A second pass drops actions whose prerequisite is missing or whose name matches
                // no permission type. The check runs against the set before filtering, so it goes
                // only one level deep. For example, if A requires B and B requires an absent C, B
                // is dropped but A stays.
                role.Permissions = new Permissions(allowedActions.Where(a => RequirementMet(a, allowedActions)));
                // Folder entries use the same read-only rule, with their public and personal flags
                // taken as sent. The required portal folder permissions are appended to every
                // saved role.
                role.FolderPermissions =
                    updatedRole.FolderPermissions.Where(fp => !IsPermissionReadOnly(role, fp.Action) || DependantReadOnlyPermissions.Actions.Contains(fp.Action))
                        .Select(fp => new FolderPermission(fp.Action, fp.AllowedInPublicFolder, fp.AllowedInPersonalFolder))
                        .Concat(DefaultRolePermissions.RequiredPortalRoleFolderPermissions);

                try
                {
                    if (roleForWrite == null)
                    {
                        _roles.Create(role);
                    }
                    else
                    {
                        _roles.Save(role);
                    }
                }
                catch (SecurityException exception)
                {
                    _log.Warning(exception, "Error updating role {Role}", role.Name.Value);
                    unsavedRoles.Add(role.Id);
                }
            }

            foreach (var deletedRole in update.DeletedRoles)
            {
                var role = _roles.GetForWrite(deletedRole);
                // An id with no role to load is skipped and not reported.
                if (role == null) continue;

                try
                {
                    _roles.Delete(role);
                }
                catch (SecurityException exception)
                {
                    _log.Warning(exception, "Error deleting role {Role}", role.Name.Value);
                    unsavedRoles.Add(role.Id);
                }
            }

            return JsonNetResult.Create(new RolesSaveResult
            {
                UnsavedRoles = unsavedRoles
            });
        }

        /// <summary>
        /// The action name is resolved to its enum by asking each permission type in turn and
        /// taking the first match. Unknown names return false. Otherwise the result is true when
        /// the action has no prerequisite or the prerequisite's name is in allowedActions.
        /// </summary>
        private bool RequirementMet(string action, IReadOnlyCollection<string> allowedActions)
        {
            var permission = PermissionTypesDataSource
                .Select(ds => Permissions.PermissionActionToEnum(action, ds.ActionsEnum))
                .NotNull()
                .FirstOrDefault();

            if (permission == null)
            {
                return false;
            }

            var requiredPermission = Permissions.GetRequiredPermission(permission);
            return requiredPermission == null || allowedActions.Contains(Permissions.GetActionName(requiredPermission));
        }

        private static bool CanChangeRole(Role role)
        {
            return !role.IsBuiltInAdminRole && !role.IsBuiltInPartnerRole;
        }

        /// <summary>
        /// PublicOnly marks actions listed in ApplyInPublicOnlyFolderPermissions.
        /// </summary>
        private static AvailableFolderPermission BuildFolderPermissionItem(Enum action)
        {
            var actionName = Permissions.GetActionName(action);
            return new AvailableFolderPermission
            {
                Action = actionName,
                Caption = action.GetLocalized(),
                Description = action.GetLocalizedDescription(),
                PublicOnly = DefaultRolePermissions.ApplyInPublicOnlyFolderPermissions.Actions.Contains(actionName)
            };
        }

        /// <summary>
        /// RequiredAction carries the prerequisite's name, or null, which is the same dependency
        /// RequirementMet enforces on save.
        /// </summary>
        private AvailableGlobalPermission CreateClientAction(Enum action)
        {
            var actionName = Permissions.GetActionName(action);
            var requirement = Permissions.GetRequiredPermission(action);
            return new AvailableGlobalPermission
            {
                Action = actionName,
                Caption = action.GetLocalized(),
                Description = GetLocalizedDescription(action),
                RequiredAction = requirement != null ? Permissions.GetActionName(requirement) : null
            };
        }

        private string GetLocalizedDescription(Enum action)
        {
            if (action.Equals(ResourceDesignPermissionAction.Configuration))
            {
                return LocalizedDescriptionForConfiguration;
            }

            return action.GetLocalizedDescription();
        }

        /// <summary>
        /// The text depends on two licenses: both give the fully licensed text, reporting alone
        /// gives the reporting text, design model alone gives the data-model text, and neither
        /// gives an empty string.
        /// </summary>
        private string LocalizedDescriptionForConfiguration
        {
            get
            {
                var designLicense = _licensedFeatures.IsLicensed(Permissions.GetActionName(ResourceDesignPermissionAction.DesignModel));
                var reportsLicense = _licensedFeatures.IsLicensed("Feature.Reporting");

                if (reportsLicense && designLicense)
                {
                    return SecurityText.ResourceDesignPermissionAction_Configuration_FullyLicensed_Desc;
                }

                if (reportsLicense)
                {
                    return SecurityText.ResourceDesignPermissionAction_Configuration_ReportingLicensed_Desc;
                }

                if (designLicense)
                {
                    return SecurityText.ResourceDesignPermissionAction_Configuration_DataModelLicensed_Desc;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Allowed reflects whether the role's stored actions contain this name, and ReadOnly tells
        /// the client to lock it.
        /// </summary>
        private static RoleGlobalPermission CreateClientPermission(Enum action, Role role)
        {
            var actionName = Permissions.GetActionName(action);
            return new RoleGlobalPermission
                   {
                       Action = actionName,
                       Allowed = role.Permissions.Actions.Contains(actionName),
                       ReadOnly = IsPermissionReadOnly(role, actionName)
                   };
        }

        /// <summary>
        /// A folder action the role lacks yields false for both folder flags.
        /// </summary>
        private static RoleFolderPermission CreateClientFolderPermission(Enum action, Role role)
        {
            var actionName = Permissions.GetActionName(action);
            var rolePermission = role.FolderPermissions.FirstOrDefault(fp => fp.PermissionAction == actionName);
            return new RoleFolderPermission
                   {
                       Action = actionName,
                       AllowedInPublicFolder = rolePermission?.ApplyToPublicFolder ?? false,
                       AllowedInPersonalFolder = rolePermission?.ApplyToPersonalFolder ?? false,
                       ReadOnly = IsPermissionReadOnly(role, actionName)
                   };
        }

        /// <summary>
        /// A permission is read-only in these cases: every action of a built-in admin or partner
        /// role, AddOrganization, AddWorkArea, and, for the default viewer role, any action outside
        /// the viewer defaults.
        /// </summary>
        private static bool IsPermissionReadOnly(Role role, string actionId)
        {
            return role.IsBuiltInAdminRole || role.IsBuiltInPartnerRole || PartnerReadOnlyPermissions.Actions.Contains(actionId) || (RoleIsDefaultViewer(role) && IsReadOnlyViewerPermission(actionId)) || DependantReadOnlyPermissions.Actions.Contains(actionId);
        }

        /// <summary>
        /// The viewer role is matched by default-culture name, not by id, so any role carrying that
        /// name gets the viewer restrictions.
        /// </summary>
        private static bool RoleIsDefaultViewer(Role role) => role.Name.DefaultCultureValue == DefaultRoles.ViewerRoleName.DefaultCultureValue;

        private static bool IsReadOnlyViewerPermission(string action) => !DefaultRolePermissions.Viewer.Actions.Contains(action);

        /// <summary>
        /// A new Permissions instance is built on every access.
        /// </summary>
        private static Permissions PartnerReadOnlyPermissions => new Permissions(new Enum[] { PartnerPermissionAction.AddOrganization });

        private static Permissions DependantReadOnlyPermissions => new Permissions(new Enum[] { ResourceDesignPermissionAction.AddWorkArea });

        /// <summary>
        /// Organization and resource-design types are always yielded. Partner types are yielded
        /// only when the partner access switch is on, the license lists at least one partner e-mail
        /// domain, and solution editing is limited to partners. The license is read each time the
        /// sequence is enumerated.
        /// </summary>
        private IEnumerable<IPermissionActionInfo> PermissionTypesDataSource
        {
            get
            {
                yield return _organizationPermissions;
                yield return _resourceDesignPermissions;

                var partnerModeLicenses = _licenseStore.GetLicense();
                if (CoreSwitch.PartnerAccess.Enabled && partnerModeLicenses.PartnerEmailDomains.Any()
                    && partnerModeLicenses.EnableEditingSolution == GalveDor.Core.Licensing.New.EnableEditingSolution.PartnersOnly)
                {
                    yield return _partnerPermissions;
                }
            }
        }

        private IEnumerable<Enum> DisplayedFolderPermissions() => Permissions.GetAuthorizedExplicitActionEnums(_folderPermissions);
    }

    [UsedInTypeScript]
    public class RolesManagementViewModel
    {
        public List<RoleViewModel> Roles { get; set; }

        public List<AvailableGlobalPermissionType> AvailableGlobalPermissionTypes { get; set; }

        public List<AvailableFolderPermission> AvailableFolderPermissions { get; set; }
    }

    [UsedInTypeScript]
    public class RoleViewModel
    {
        public Guid RoleId { get; set; }

        public string Caption { get; set; }

        public List<RoleGlobalPermission> GlobalPermissions { get; set; }

        public List<RoleFolderPermission> FolderPermissions { get; set; }

        public bool Changeable { get; set; }
    }

    [UsedInTypeScript]
    public class RoleGlobalPermission
    {
        public string Action { get; set; }

        public bool Allowed { get; set; }

        public bool ReadOnly { get; set; }
    }

    [UsedInTypeScript]
    public class RoleFolderPermission
    {
        public string Action { get; set; }

        public bool AllowedInPublicFolder { get; set; }

        public bool AllowedInPersonalFolder { get; set; }

        public bool ReadOnly { get; set; }
    }

    [UsedInTypeScript]
    public class AvailableGlobalPermissionType
    {
        public string Caption { get; set; }

        public string Description { get; set; }

        public List<AvailableGlobalPermission> AvailablePermissions { get; set; }
    }

    [UsedInTypeScript]
    public class AvailableGlobalPermission
    {
        public string Action { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public string RequiredAction { get; set; }
    }

    [UsedInTypeScript]
    public class AvailableFolderPermission
    {
        public string Action { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public bool PublicOnly { get; set; }
    }

    [UsedInTypeScript]
    public class RolesUpdate
    {
        /// <summary>
        /// These default to empty lists so SaveRoles can iterate when the client omits either list.
        /// </summary>
        public List<RoleViewModel> UpdatedRoles { get; set; } = new List<RoleViewModel>();

        public List<Guid> DeletedRoles { get; set; } = new List<Guid>();
    }

    [UsedInTypeScript]
    public class RolesSaveResult
    {
        /// <summary>
        /// These are the ids of roles whose save or delete threw SecurityException.
        /// </summary>
        public List<Guid> UnsavedRoles { get; set; }
    }
}
