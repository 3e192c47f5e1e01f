/*
 * Builds the default permission sets and folder-permission lists for each built-in role. Most role
 * getters construct a fresh Permissions object from a fixed list of enum actions. The
 * Administrator set is instead derived from every available action: it drops the global ones and
 * the resource-level ones. The folder-permission getters yield FolderPermission triples that
 * DefaultRoles assigns to roles. PublicFolderPermissions turns such a list back into a Permissions
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Permissions = GarmeFen.Core.Security.Permissions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Holds claim-type URIs that are not among the standard claim types used elsewhere.
    /// </summary>
    public static class ExtraClaimTypes
    {
        public static readonly string IdentityProvider = "http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider"; 
    }

    /// <summary>
    /// Each getter computes its set when read, so a caller receives the set that matches the
    /// current action registry and cloud setting.
    /// </summary>
    public static class DefaultRolePermissions
    {
        public static Permissions SystemAdministrator
        {
            get { return Permissions.All; }
        }

        public static Permissions Administrator
        {
            get
            {
                // Starts from every registered action info and skips global, partner and (outside
                // the cloud) tenant ones. It then removes resource-level permissions, because
                // those are granted per folder through AdministratorFolderPermissions instead.
                return new Permissions(
                           Permissions.AllAvailablePermissionActionInfos.Where(a => !IsGlobalPermissionActionInfo(a))).Except(Permissions.ResourceLevelPermissions);
            }
        }

        public static Permissions Partner
        {
            // Administrator already excludes partner action infos, so this union puts back exactly
            // one partner action on top of the administrator set.
            get { return Administrator.Union(new Permissions(new System.Enum[] { PartnerPermissionAction.EnableEditingSolution })); }
        }

        public static Permissions ReportDesigner
        {
            // Built from the same AnalystPermissions list as Analyst, so both roles start with
            // identical action sets.
            get { return new Permissions(AnalystPermissions); }
        }

        public static Permissions ModelDesigner
        {
            get
            {
                return new Permissions(new System.Enum[]
                {
                    OrganizationPermissionAction.ManageBackgroundTasks,
                    OrganizationPermissionAction.ManageDataGateways, 
                    OrganizationPermissionAction.ImportExport, 
                    ResourceDesignPermissionAction.DataModel,
                    ResourceDesignPermissionAction.DataSourceOnly,
                    ResourceDesignPermissionAction.Cube
                });
            }
        }

        public static Permissions Analyst
        {
            get { return new Permissions(AnalystPermissions); }
        }

        public static Permissions FullDesigner
        {
            get
            {
                // Appends designer actions to the analyst list. ImportExport appears in
                // AnalystPermissions, and LicenseSolution, Configuration and Publish appear in no
                // other role here.
                return new Permissions(AnalystPermissions.Concat(
                    new System.Enum[]
                    {
                        OrganizationPermissionAction.ManageBackgroundTasks,
                        OrganizationPermissionAction.ManageDataGateways, 
                        OrganizationPermissionAction.LicenseSolution, 
                        ResourceDesignPermissionAction.DataModel,
                        ResourceDesignPermissionAction.DataSourceOnly,
                        ResourceDesignPermissionAction.Cube,
                        ResourceDesignPermissionAction.Configuration,
                        ResourceDesignPermissionAction.Publish
                    }));
            }
        }

        /// <summary>
        /// An iterator, so each read yields a new sequence of six actions. The roles that use it
        /// share the list without sharing a collection instance.
        /// </summary>
        static IEnumerable<System.Enum> AnalystPermissions
        {
            get
            {
                yield return OrganizationPermissionAction.Distribute;
                yield return OrganizationPermissionAction.DistributeSpreadsheets;
                yield return OrganizationPermissionAction.Explore;
                yield return OrganizationPermissionAction.ImportExport;
                yield return ResourceDesignPermissionAction.Package;
                yield return ResourceDesignPermissionAction.Report;
            }
        }

        public static Permissions Consumer
        {
            get
            {
                // Grants the distribution and explore actions with no design actions; Viewer below
                // receives the same three.
                var permissions = new Permissions();
                permissions.Add(OrganizationPermissionAction.Distribute);
                permissions.Add(OrganizationPermissionAction.DistributeSpreadsheets);
                permissions.Add(OrganizationPermissionAction.Explore);
                return permissions;
            }
        }

        public static Permissions Viewer
        {
            get
            {
                var permissions = new Permissions();
                permissions.Add(OrganizationPermissionAction.Distribute);
                permissions.Add(OrganizationPermissionAction.DistributeSpreadsheets);
                permissions.Add(OrganizationPermissionAction.Explore);
                return permissions;
            }
        }

        public static Permissions ApiUser
        {
            get
            {
                // Gets the two distribute actions but not Explore.
                var permissions = new Permissions();
                permissions.Add(OrganizationPermissionAction.Distribute);
                permissions.Add(OrganizationPermissionAction.DistributeSpreadsheets);
                return permissions;
            }
        }

        /// <summary>
        /// At the minimum, a portal user role must have these permissions so portal pages can actually be accessed.
        /// Note that the ResourcePermissionAction.View permitted thru portal role by itself is not realistically useful
        /// since it only grants viewing of already public folder resources and also circumvents the ApplyInPublicFolderOnly restriction.
        /// </summary>
        public static Permissions RequiredPortalRolePermissions
        {
            get
            {
                return new Permissions(new System.Enum[] { ResourcePermissionAction.View });
            }
        }

        /// <summary>
        /// The set of actions that is limited to public-only folders; here that is just
        /// ManageSecurity.
        /// </summary>
        public static Permissions ApplyInPublicOnlyFolderPermissions
        {
            get { return new Permissions(new System.Enum[] { ResourcePermissionAction.ManageSecurity }); }
        }

        public static IEnumerable<FolderPermission> AdministratorFolderPermissions
        {
            get
            {
                // Each entry pairs an action with two flags. ManageSecurity differs from the other
                // two by its false second flag.
                yield return new FolderPermission(ResourcePermissionAction.ManageResources, true, true);
                yield return new FolderPermission(ResourcePermissionAction.ManageSecurity, true, false);
                yield return new FolderPermission(ResourcePermissionAction.View, true, true);
            }
        }

        public static IEnumerable<FolderPermission> PartnerFolderPermissions
        {
            // Returns the administrator sequence itself, so partner and administrator roles get
            // identical folder permissions.
            get { return AdministratorFolderPermissions; }
        }

        public static IEnumerable<FolderPermission> FullDesignerFolderPermissions
        {
            get
            {
                // Common designer entries plus ManageSecurity(true, false). The result holds the
                // same three triples as AdministratorFolderPermissions, in a different order.
                return CommonDesignerFolderPermissions
                    .Concat(new FolderPermission(ResourcePermissionAction.ManageSecurity, true, false).ToEnumerable());
            }
        }

        public static IEnumerable<FolderPermission> CommonDesignerFolderPermissions
        {
            get
            {
                yield return new FolderPermission(ResourcePermissionAction.ManageResources, true, true);
                yield return new FolderPermission(ResourcePermissionAction.View, true, true);
            }
        }

        public static IEnumerable<FolderPermission> AnalystFolderPermissions
        {
            get
            {
                // Here ManageResources has its first flag false, unlike the designer lists.
                // Consumer below yields the same pair.
                yield return new FolderPermission(ResourcePermissionAction.ManageResources, false, true);
                yield return new FolderPermission(ResourcePermissionAction.View, true, true);
            }
        }

        public static IEnumerable<FolderPermission> ConsumerFolderPermissions
        {
            get
            {
                yield return new FolderPermission(ResourcePermissionAction.ManageResources, false, true);
                yield return new FolderPermission(ResourcePermissionAction.View, true, true);
            }
        }

        public static IEnumerable<FolderPermission> ViewerFolderPermissions
        {
            get
            {
                // The only list where ManageResources has both flags false.
                yield return new FolderPermission(ResourcePermissionAction.ManageResources, false, false);
                yield return new FolderPermission(ResourcePermissionAction.View, true, true);
            }
        }

        public static IEnumerable<FolderPermission> RequiredPortalRoleFolderPermissions
        {
            // Derived from RequiredPortalRolePermissions, so adding an action there also adds a
            // (action, true, true) folder entry here.
            get { return RequiredPortalRolePermissions.Actions.Select(s => new FolderPermission(s, true, true)); }
        }

        public static Permissions PublicFolderPermissions(this IEnumerable<FolderPermission> folderPermissions)
        {
            // Keeps only entries whose ApplyToPublicFolder is set and collects their actions. For
            // example, a list of ManageResources(public) and View(not public) gives a set holding
            // only ManageResources.
            return new Permissions(folderPermissions.Where(p => p.ApplyToPublicFolder).Select(p => p.PermissionAction));
        }

        private static bool IsGlobalPermissionActionInfo(IPermissionActionInfo actionInfo)
        {
            // Matches exact runtime types, so a subclass of these info types is not treated as
            // global. Tenant infos count as global only when IsInCloudStaticSetting is false.
            return actionInfo.GetType() == typeof (GlobalPermissionActionInfo)
                   || actionInfo.GetType() == typeof (PartnerPermissionActionInfo)
                   || !IsInCloudStaticSetting.Instance.Value && actionInfo.GetType() == typeof (TenantPermissionActionInfo);
        }
    }
}
