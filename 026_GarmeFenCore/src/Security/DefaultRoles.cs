/*
 * Creates the built-in roles for an organization and resets roles to their default permission
 * sets. Each factory makes a Role for the organization, gives it a localizable name, then calls
 * the matching Reset extension. That extension assigns Permissions and FolderPermissions from
 * DefaultRolePermissions and sets built-in flags for administrator, partner, viewer and API-user
 * roles. The system administrator role is global rather than per organization, has a fixed id, and
 * is cached in a static field. Role names resolve from SecurityText resources by key.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Security
{
    public static class DefaultRoles
    {
        /// <summary>
        /// A fixed id, so the global system administrator role can be recognised the same way on
        /// every call and in every run.
        /// </summary>
        public static readonly Guid SystemAdministratorRoleGuid = new Guid("DCFB0B0B-BD19-407b-B6FF-EF9A2A222FC0");

        public static Role Administrator(Organization organization)
        {
            // Name and defaults are set after Role.New, so anything Role.New assigns to these
            // properties is overwritten.
            Role role = Role.New(organization);
            role.Name = AdministratorRoleName;
            role.ResetDefaultAdministratorRoleProperties();
            return role;
        }

        public static Role Partner(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = PartnerRoleName;
            role.ResetDefaultPartnerRoleProperties();
            return role;
        }

        public static Role ReportDesigner(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = ReportDesignerRoleName;
            role.ResetDefaultReportDesignerRoleProperties();
            return role;
        }

        public static Role ModelDesigner(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = ModelDesignerRoleName;
            role.ResetDefaultModelDesignerRoleProperties();
            return role;
        }

        public static Role Analyst(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = AnalystRoleName;
            role.ResetDefaultAnalystRoleProperties();
            return role;
        }

        public static Role FullDesigner(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = FullDesignerRoleName;
            role.ResetDefaultFullDesignerRoleProperties();
            return role;
        }

        public static Role Consumer(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = ConsumerRoleName;
            role.ResetDefaultConsumerRoleProperties();
            return role;
        }

        public static Role Viewer(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = ViewerRoleName;
            role.ResetDefaultViewerRoleProperties();
            return role;
        }

        public static Role ApiUser(Organization organization)
        {
            Role role = Role.New(organization);
            role.Name = ApiUserRoleName;
            role.ResetDefaultApiUserRoleProperties();
            return role;
        }

        public static void ResetDefaultAdministratorRoleProperties(this Role role)
        {
            // Reset methods only assign values. A flag such as IsBuiltInAdminRole, once set, is
            // left as it was when another role's reset runs on the same object.
            role.Permissions = DefaultRolePermissions.Administrator;
            role.FolderPermissions = DefaultRolePermissions.AdministratorFolderPermissions;
            role.IsBuiltInAdminRole = true;
        }

        public static void ResetDefaultPartnerRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.Partner;
            role.FolderPermissions = DefaultRolePermissions.PartnerFolderPermissions;
            role.IsBuiltInPartnerRole = true;
        }

        public static void ResetDefaultReportDesignerRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.ReportDesigner;
            // Report and model designers share the same two-entry folder list and differ only in
            // their action permissions.
            role.FolderPermissions = DefaultRolePermissions.CommonDesignerFolderPermissions;
        }

        public static void ResetDefaultModelDesignerRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.ModelDesigner;
            role.FolderPermissions = DefaultRolePermissions.CommonDesignerFolderPermissions;
        }

        public static void ResetDefaultAnalystRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.Analyst;
            role.FolderPermissions = DefaultRolePermissions.AnalystFolderPermissions;
        }

        public static void ResetDefaultFullDesignerRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.FullDesigner;
            role.FolderPermissions = DefaultRolePermissions.FullDesignerFolderPermissions;
        }

        public static void ResetDefaultConsumerRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.Consumer;
            role.FolderPermissions = DefaultRolePermissions.ConsumerFolderPermissions;
        }

        public static void ResetDefaultViewerRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.Viewer;
            role.FolderPermissions = DefaultRolePermissions.ViewerFolderPermissions;
            role.IsBuiltInViewerRole = true;
        }

        public static void ResetDefaultApiUserRoleProperties(this Role role)
        {
            role.Permissions = DefaultRolePermissions.ApiUser;
            // API users receive only the folder entries required for portal access, which come
            // from RequiredPortalRolePermissions.
            role.FolderPermissions = DefaultRolePermissions.RequiredPortalRoleFolderPermissions;
            role.IsBuiltInApiUserRole = true;
        }
        
        /// <summary>
        /// Holds the single global system administrator role once it has been built.
        /// </summary>
        private static Role _systemAdministrator;

        public static Role SystemAdministrator
        {
            get
            {
                // Built on first access and cached, so every caller gets the same Role instance,
                // and a change made through one caller is visible to all.
                if (_systemAdministrator == null)
                {
                    _systemAdministrator = Role.NewGlobal();
                    _systemAdministrator.Id = SystemAdministratorRoleGuid;
                    _systemAdministrator.Name = SystemAdministratorRoleName;
                    // Gets Permissions.All, but folder permissions come from the administrator
                    // list.
                    _systemAdministrator.Permissions = DefaultRolePermissions.SystemAdministrator;
                    _systemAdministrator.FolderPermissions = DefaultRolePermissions.AdministratorFolderPermissions;
                }
                return _systemAdministrator;
            }
        }

        public static LocalizableString SystemAdministratorRoleName
        {
            get { return LocalizableRoleName("SystemAdministratorRole"); }
        }

        public static LocalizableString AdministratorRoleName
        {
            get { return LocalizableRoleName("AdministratorRole"); }
        }

        public static LocalizableString ModelDesignerRoleName
        {
            get { return LocalizableRoleName("ModelDesignerRole"); }
        }

        public static LocalizableString AnalystRoleName
        {
            get { return LocalizableRoleName("AnalystRole"); }
        }

        public static LocalizableString ReportDesignerRoleName
        {
            get { return LocalizableRoleName("ReportDesignerRole"); }
        }

        public static LocalizableString ConsumerRoleName
        {
            get { return LocalizableRoleName("ConsumerRole"); }
        }

        public static LocalizableString ViewerRoleName
        {
            get { return LocalizableRoleName("ViewerRole"); }
        }

        public static LocalizableString FullDesignerRoleName
        {
            get { return LocalizableRoleName("FullDesignerRole"); }
        }

        public static LocalizableString ApiUserRoleName
        {
            get { return LocalizableRoleName("ApiUserRole"); }
        }

        public static LocalizableString PartnerRoleName
        {
            get { return LocalizableRoleName("PartnerRole"); }
        }

        private static LocalizableString LocalizableRoleName(string roleName)
        {
            // The key must match an entry in the SecurityText resources; the text is looked up
            // through the ResxReference when the string is localized.
            return new LocalizableString(new ResxReference(typeof (SecurityText), roleName));
        }
    }
}
