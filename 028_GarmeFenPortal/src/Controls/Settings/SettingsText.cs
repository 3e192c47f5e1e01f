/*
 * Exposes the settings area's resource strings as static properties, each resolved through one
 * lazily created ResourceManager on every read. The text depends on the Culture property, or on
 * the thread's UI culture when Culture is null. Nothing is cached per property, so changing the
 * culture between two reads changes the result.
 */
namespace GarmeFen.Portal.Controls.Settings
{
    /// <summary>
    /// Texts read as SettingsText.X, from the embedded SettingsText resources (manifest name GarmeFen.Portal.Controls.Settings.SettingsText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class SettingsText
    {
        /// <summary>
        /// Null until the ResourceManager getter first runs; from then on the same manager serves
        /// every property in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Internal so other assemblies cannot instantiate it; all members are static and an
        /// instance would carry no state.
        /// </summary>
        internal SettingsText()
        {
        }

        /// <summary>
        /// The base name must match the embedded resource's manifest name minus the .resources
        /// suffix, and lookup is limited to the assembly containing this type. A mismatch makes
        /// every property getter throw MissingManifestResourceException instead of returning text.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.Settings.SettingsText", typeof(SettingsText).Assembly);

        /// <summary>
        /// Static and shared: assigning it affects lookups on every thread and request in the
        /// process. Leaving it null means GetString uses the calling thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each getter calls GetString on every read, and the manager keeps the resource sets it
        /// has loaded per culture, so repeated reads do not reload the resources. A culture without
        /// an entry falls back through its parent cultures to the neutral resources. A key absent
        /// everywhere returns null, so callers that format or concatenate the result get null
        /// rather than an exception.
        /// </summary>
        public static string AuthenticationConfigurationEmail_Body => ResourceManager.GetString("AuthenticationConfigurationEmail_Body", Culture);
        public static string AuthenticationConfigurationEmail_Title => ResourceManager.GetString("AuthenticationConfigurationEmail_Title", Culture);
        public static string DefaultApiUserName => ResourceManager.GetString("DefaultApiUserName", Culture);
        public static string Error_InvitedUserNoLongerExists => ResourceManager.GetString("Error_InvitedUserNoLongerExists", Culture);
        /// <summary>
        /// The Exception_ keys are ordinary strings like the rest; reading them throws nothing, and
        /// any formatting with arguments is left to the caller.
        /// </summary>
        public static string Exception_DelayedScheduleUpdate => ResourceManager.GetString("Exception_DelayedScheduleUpdate", Culture);
        public static string Exception_GetTenant => ResourceManager.GetString("Exception_GetTenant", Culture);
        public static string Exception_UpdateTenant => ResourceManager.GetString("Exception_UpdateTenant", Culture);
        /// <summary>
        /// False and True are string properties that share the Boolean literals' names. They return
        /// the localized resource text for display, not a bool, and parsing them as Booleans
        /// depends on whatever text the active culture holds.
        /// </summary>
        public static string False => ResourceManager.GetString("False", Culture);
        public static string Heading_ApplicationSettings => ResourceManager.GetString("Heading_ApplicationSettings", Culture);
        public static string Heading_Features => ResourceManager.GetString("Heading_Features", Culture);
        public static string Heading_Security => ResourceManager.GetString("Heading_Security", Culture);
        public static string Heading_System => ResourceManager.GetString("Heading_System", Culture);
        public static string Heading_Tenants => ResourceManager.GetString("Heading_Tenants", Culture);
        public static string Heading_User => ResourceManager.GetString("Heading_User", Culture);
        public static string Label_Admin => ResourceManager.GetString("Label_Admin", Culture);
        public static string Label_Browser => ResourceManager.GetString("Label_Browser", Culture);
        public static string Label_GlobalPolicy => ResourceManager.GetString("Label_GlobalPolicy", Culture);
        public static string Label_Homepage => ResourceManager.GetString("Label_Homepage", Culture);
        public static string Label_Options => ResourceManager.GetString("Label_Options", Culture);
        public static string Label_RoleAdded => ResourceManager.GetString("Label_RoleAdded", Culture);
        public static string Label_RoleEmpty => ResourceManager.GetString("Label_RoleEmpty", Culture);
        public static string Label_RoleExists => ResourceManager.GetString("Label_RoleExists", Culture);
        public static string Label_Roles => ResourceManager.GetString("Label_Roles", Culture);
        public static string Label_SetHomepage => ResourceManager.GetString("Label_SetHomepage", Culture);
        public static string Label_SettingsHome => ResourceManager.GetString("Label_SettingsHome", Culture);
        public static string Label_UsersAndGroups => ResourceManager.GetString("Label_UsersAndGroups", Culture);
        /// <summary>
        /// The property name and key string must stay identical; renaming one without the other
        /// sends every read of this text to a key that does not exist.
        /// </summary>
        public static string Menu_Save => ResourceManager.GetString("Menu_Save", Culture);
        public static string MessageText_CannotDeleteProfile => ResourceManager.GetString("MessageText_CannotDeleteProfile", Culture);
        public static string MessageText_ConfirmRoleDelete => ResourceManager.GetString("MessageText_ConfirmRoleDelete", Culture);
        public static string MessageText_ConfirmUserProfileDelete => ResourceManager.GetString("MessageText_ConfirmUserProfileDelete", Culture);
        public static string MessageTitle_CannotDeleteProfile => ResourceManager.GetString("MessageTitle_CannotDeleteProfile", Culture);
        public static string MessageTitle_ConfirmDelete => ResourceManager.GetString("MessageTitle_ConfirmDelete", Culture);
        public static string Message_ConfirmCloseCurrentSettingsPage => ResourceManager.GetString("Message_ConfirmCloseCurrentSettingsPage", Culture);
        public static string Message_FollowingRolesNotSaved => ResourceManager.GetString("Message_FollowingRolesNotSaved", Culture);
        public static string Message_InsufficientPermissionToManageGlobalSecurity => ResourceManager.GetString("Message_InsufficientPermissionToManageGlobalSecurity", Culture);
        public static string Message_InsufficientPermissionToManageOrganizationSecurity => ResourceManager.GetString("Message_InsufficientPermissionToManageOrganizationSecurity", Culture);
        public static string Message_InsufficientPermissionToManageResourceSecurity => ResourceManager.GetString("Message_InsufficientPermissionToManageResourceSecurity", Culture);
        public static string Message_InvalidLicense => ResourceManager.GetString("Message_InvalidLicense", Culture);
        public static string Message_InvalidProductKey => ResourceManager.GetString("Message_InvalidProductKey", Culture);
        public static string Message_InvalidTenantName => ResourceManager.GetString("Message_InvalidTenantName", Culture);
        public static string Message_LicenseCouldNotBeDownloaded => ResourceManager.GetString("Message_LicenseCouldNotBeDownloaded", Culture);
        public static string Message_LicenseDownloaded => ResourceManager.GetString("Message_LicenseDownloaded", Culture);
        public static string Message_LicenseFailureReason => ResourceManager.GetString("Message_LicenseFailureReason", Culture);
        public static string Message_NotOrgMember => ResourceManager.GetString("Message_NotOrgMember", Culture);
        public static string Message_OrganizationAdded => ResourceManager.GetString("Message_OrganizationAdded", Culture);
        public static string Message_OrganizationDeleted => ResourceManager.GetString("Message_OrganizationDeleted", Culture);
        public static string Message_PublicationDeleted => ResourceManager.GetString("Message_PublicationDeleted", Culture);
        public static string Message_SaveChangesToProfile => ResourceManager.GetString("Message_SaveChangesToProfile", Culture);
        public static string Message_SaveChangesToProfileForOrganization => ResourceManager.GetString("Message_SaveChangesToProfileForOrganization", Culture);
        public static string Message_SaveLicenseRequiresBrowserRefresh => ResourceManager.GetString("Message_SaveLicenseRequiresBrowserRefresh", Culture);
        public static string Message_SaveRequiresBrowserRefresh => ResourceManager.GetString("Message_SaveRequiresBrowserRefresh", Culture);
        public static string Message_SpecifyProductKey => ResourceManager.GetString("Message_SpecifyProductKey", Culture);
        public static string Message_TenantExists => ResourceManager.GetString("Message_TenantExists", Culture);
        public static string Message_TenantNotFound => ResourceManager.GetString("Message_TenantNotFound", Culture);
        public static string Message_UnknownErrorDownloadingLicense => ResourceManager.GetString("Message_UnknownErrorDownloadingLicense", Culture);
        /// <summary>
        /// The Task keys follow the same lookup rules as the rest; nothing in this class groups or
        /// orders them beyond their names.
        /// </summary>
        public static string TaskBranding => ResourceManager.GetString("TaskBranding", Culture);
        public static string TaskConfigureApplicationSettings => ResourceManager.GetString("TaskConfigureApplicationSettings", Culture);
        public static string TaskConfigureMapSettings => ResourceManager.GetString("TaskConfigureMapSettings", Culture);
        public static string TaskDataLimits => ResourceManager.GetString("TaskDataLimits", Culture);
        public static string TaskManageLicense => ResourceManager.GetString("TaskManageLicense", Culture);
        public static string TaskManageTenants => ResourceManager.GetString("TaskManageTenants", Culture);
        public static string TaskManageUserProfiles => ResourceManager.GetString("TaskManageUserProfiles", Culture);
        public static string TaskRunAs => ResourceManager.GetString("TaskRunAs", Culture);
        public static string TaskUserProfile => ResourceManager.GetString("TaskUserProfile", Culture);
        public static string Title_LicenseUpdated => ResourceManager.GetString("Title_LicenseUpdated", Culture);
        public static string Title_NotOrgMember => ResourceManager.GetString("Title_NotOrgMember", Culture);
        public static string Title_SaveFailed => ResourceManager.GetString("Title_SaveFailed", Culture);
        public static string Title_SelectUsers => ResourceManager.GetString("Title_SelectUsers", Culture);
        public static string ToolTip_SettingsHome => ResourceManager.GetString("ToolTip_SettingsHome", Culture);
        public static string Tooltip_BrowserFormatLocale => ResourceManager.GetString("Tooltip_BrowserFormatLocale", Culture);
        public static string Tooltip_BrowserLocalizationLanguage => ResourceManager.GetString("Tooltip_BrowserLocalizationLanguage", Culture);
        /// <summary>
        /// Like False, this is localized text keyed by the name True, read through the same culture
        /// rules as every other property.
        /// </summary>
        public static string True => ResourceManager.GetString("True", Culture);
    }
}
