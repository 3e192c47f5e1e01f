/*
 * Builds the settings entries offered to the current user, choosing between a flat legacy list and
 * a grouped list depending on whether the organization-scoped profile uses the new UI. Each entry
 * comes from a property or method that checks a permission, and sometimes a licensed feature,
 * switch or setting. It yields a SettingsItem when allowed and null (or an empty array for groups)
 * when not. The nulls are removed with NotNull before the list is returned, or before a heading is
 * added. Entries are rebuilt on every call, so permission, license and setting changes show on the
 * next call. The Appearance entry's callback is the one that works with this class's own state: it
 * opens or reuses the branding pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Admin;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controls.Settings
{
    /// <summary>
    /// Settings page provider whose entries depend on the current user, organization, license and
    /// deployment settings supplied through the constructor.
    /// </summary>
    internal class PortalSettingsPagesProvider : ISettingsPageProvider
    {
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
        private readonly SecurityProviderSettings _securityProviderSettings;
        private readonly BrandingSettingsBootstrapPaneFactory _brandingSettingsBootstrapPaneFactory;
        private readonly IResponse _response;
        private readonly ISecurityService _securityService;
        /// <summary>
        /// Supplies the user whose permissions every CanPerform check uses.
        /// </summary>
        private readonly IUserProvider _user;
        /// <summary>
        /// May be null; in that case every organization- or tenant-scoped check fails and only
        /// global permissions count.
        /// </summary>
        private readonly IOrganization _organization;
        /// <summary>
        /// Its IsUsingNewUI flag selects both the overall layout and, for several entries, which
        /// pane type they open.
        /// </summary>
        private readonly IOrganizationScopedProfile _profile;
        /// <summary>
        /// True selects the cloud rules for authentication and hides the database connection entry.
        /// </summary>
        private readonly IIsInCloudSetting _isInCloudSetting;
        private readonly LegacyBranding _legacyBranding;

        /// <summary>
        /// Only stores the dependencies; no check or work happens here, so a null organization is
        /// allowed and handled later by CanPerform(Enum).
        /// </summary>
        public PortalSettingsPagesProvider(
            ILicensedFeaturesProvider licensedFeaturesProvider,
            SecurityProviderSettings securityProviderSettings,
            BrandingSettingsBootstrapPaneFactory brandingSettingsBootstrapPaneFactory,
            IResponse response,
            ISecurityService securityService,
            IUserProvider user,
            IOrganization organization,
            IOrganizationScopedProfile profile,
            IIsInCloudSetting isInCloudSetting,
            LegacyBranding legacyBranding)
        {
            _licensedFeaturesProvider = licensedFeaturesProvider;
            _securityProviderSettings = securityProviderSettings;
            _brandingSettingsBootstrapPaneFactory = brandingSettingsBootstrapPaneFactory;
            _response = response;
            _securityService = securityService;
            _user = user;
            _organization = organization;
            _profile = profile;
            _isInCloudSetting = isInCloudSetting;
            _legacyBranding = legacyBranding;
        }

        public IEnumerable<SettingsItem> Items()
        {
            // The flag is read on each call, so a profile that switches UI gets the other layout
            // the next time entries are requested.
            return _profile.IsUsingNewUI() ? ReactSettingsItems() : LegacySettingsItems();
        }

        /// <summary>
        /// Flat layout in a fixed order: user entries, security, licenses, data limits, application
        /// settings, organizations, then system entries. Licenses, DataLimits, Organizations and
        /// members of the concatenated lists can be null, so NotNull at the end removes all of them
        /// at once.
        /// </summary>
        private IEnumerable<SettingsItem> LegacySettingsItems()
        {
            return UserItems()
                .Concat(SecurityItems())
                .Append(Licenses)
                .Append(DataLimits)
                .Concat(ApplicationSettingsItems())
                .Append(Organizations)
                .Concat(SystemItems())
                .NotNull();
        }

        /// <summary>
        /// Returns three slots, some of which may be null: the user's own profile, which needs no
        /// permission, then ManageUserProfiles and Run As. Run As needs both organization UserAdmin
        /// and the Reporting license, and it passes no callback, so nothing in this class handles
        /// it when it is chosen.
        /// </summary>
        private IReadOnlyList<SettingsItem> UserItems()
        {
            return new[]
            {
                new SettingsItem(
                    SettingsGroup.User, 0, "EditUserProfile",
                    new SettingsOpenPaneInfo(
                        PaneType.WebForms,
                        "UserSettings.ascx",
                        SettingsText.TaskUserProfile),
                    (c, i) => c.ChangeTabContents(i)),
                ManageUserProfiles,
                CanPerform(OrganizationPermissionAction.UserAdmin) && _licensedFeaturesProvider.IsLicensed("Feature.Reporting")
                    ? new SettingsItem(
                        SettingsGroup.User, 0, "RunAs",
                        new SettingsOpenPaneInfo(
                            PaneType.None,
                            null,
                            SettingsText.TaskRunAs))
                    : null
            };
        }

        /// <summary>
        /// May contain nulls for entries the user cannot use; the caller filters them.
        /// </summary>
        private IReadOnlyList<SettingsItem> ApplicationSettingsItems()
        {
            return new[]
            {
                ApplicationSettings,
                MapConfiguration,
                Authentication,
                Appearance
            };
        }

        /// <summary>
        /// New-UI layout: background tasks and API integration come first with no heading, then the
        /// Admin group, then the System group. NotNull is applied to the first array here because
        /// the groups behind it are already filtered.
        /// </summary>
        private IEnumerable<SettingsItem> ReactSettingsItems()
        {
            return new[]
                {
                    ManageBackgroundTasksItem,
                    ApiIntegration,
                }.NotNull()
                .Concat(AdminItems)
                .Concat(AdminSystemItems());
        }

        /// <summary>
        /// Builds the Admin group. ToArray materializes the filtered entries so Any and Prepend do
        /// not re-run every permission check. With no entries left the whole group, heading
        /// included, disappears. Otherwise a heading item made from only a label and the number 1
        /// is placed first.
        /// </summary>
        private IEnumerable<SettingsItem> AdminItems
        {
            get
            {
                var options = new[]
                {
                    AdminSecurity(),
                    Licenses,
                    DataLimits,
                    MapConfiguration,
                    Authentication,
                    Appearance
                }.NotNull().ToArray();

                return options.Any()
                    ? options.Prepend(new SettingsItem(SettingsText.Label_Admin, 1))
                    : Array.Empty<SettingsItem>();
            }
        }

        /// <summary>
        /// Nests the security entries and ManageUserProfiles under a Security heading item. It
        /// returns null when none is allowed, so the NotNull in AdminItems drops the group.
        /// Example: a user with only global ManageSecurity gets an empty SecurityItems (it needs
        /// organization UserAdmin) but gets ManageUserProfiles, so the group has one child.
        /// </summary>
        private SettingsItem AdminSecurity()
        {
            var options = SecurityItems().Append(ManageUserProfiles).NotNull().ToArray();
            return options.None() ? null : new SettingsItem(SettingsText.Heading_Security, 1, options);
        }

        /// <summary>
        /// Both entries need organization UserAdmin, so without an organization the result is an
        /// empty array rather than nulls. The users-and-groups pane is the same in both UIs. Only
        /// the roles entry switches between a React pane and a WebForms control.
        /// </summary>
        private IReadOnlyList<SettingsItem> SecurityItems()
        {
            return CanPerform(OrganizationPermissionAction.UserAdmin)
                ? new[]
                {
                    new SettingsItem(
                        SettingsGroup.Security, 0, "ManagePermissions",
                        new SettingsOpenPaneInfo(
                            PaneType.Angular,
                            "usersAndGroups",
                            SettingsText.Label_UsersAndGroups,
                            WebCoreContent.Images_Settings_png,
                            IconNames.AccountMultiple,
                            null,
                            "GarmeFen.Portal.Controls.UsersAndGroupsView"),
                        (c, i) => c.OpenExistingOrNewPane(i)),
                    _profile.IsUsingNewUI()
                        ? new SettingsItem(
                            SettingsGroup.Security, 0, "ManageOrganizationRoles",
                            new SettingsOpenPaneInfo(
                                PaneType.React,
                                "Pelvazo.RolesManagement",
                                SettingsText.Label_Roles,
                                WebCoreContent.Images_Settings_png),
                            (c, i) => c.OpenExistingOrNewReactPane(i))
                        : new SettingsItem(
                            SettingsGroup.Security, 0, "ManageOrganizationRoles",
                            new SettingsOpenPaneInfo(
                                PaneType.WebForms,
                                "RolesManagement.ascx",
                                SettingsText.Label_Roles),
                            (c, i) => c.ChangeTabContents(i))
                }
                : Array.Empty<SettingsItem>();
        }

        /// <summary>
        /// Needs tenant LicenseManagement, which binds to CanPerform(Enum) and so also needs an
        /// organization. The new-UI form opens a React pane with number 1. The legacy form loads a
        /// WebForms control with number 0.
        /// </summary>
        private SettingsItem Licenses
        {
            get
            {
                return CanPerform(TenantPermissionAction.LicenseManagement)
                    ? _profile.IsUsingNewUI()
                        ? new SettingsItem(
                            SettingsGroup.Features, 1, "ManageLicenses",
                            new SettingsOpenPaneInfo(
                                PaneType.React,
                                "Pelvazo.LicenseManagement",
                                SettingsText.TaskManageLicense,
                                WebCoreContent.Images_Settings_png),
                            (c, i) => c.OpenExistingOrNewReactPane(i))
                        : new SettingsItem(
                            SettingsGroup.Features, 0, "ManageLicenses",
                            new SettingsOpenPaneInfo(
                                PaneType.WebForms,
                                "LicenseManagement.ascx",
                                SettingsText.TaskManageLicense),
                            (c, i) => c.ChangeTabContents(i))
                    : null;
            }
        }

        /// <summary>
        /// Needs both LicenseManagement and the DataLimitsManagement switch. It always opens a
        /// React pane, even when reached through the legacy list.
        /// </summary>
        private SettingsItem DataLimits
        {
            get
            {
                return CanPerform(TenantPermissionAction.LicenseManagement) &&
                       CoreSwitch.DataLimitsManagement.Enabled
                    ? new SettingsItem(
                        SettingsGroup.Features, 1, "DataLimits",
                        new SettingsOpenPaneInfo(
                            PaneType.React,
                            "Pelvazo.DataLimits",
                            SettingsText.TaskDataLimits,
                            WebCoreContent.Images_Settings_png),
                        (c, i) => c.OpenExistingOrNewReactPane(i))
                    : null;
            }
        }

        /// <summary>
        /// Gated only by the global ConfigureSiteSettings permission, so it does not depend on an
        /// organization.
        /// </summary>
        private SettingsItem ApplicationSettings
        {
            get
            {
                return CanPerform(GlobalPermissionAction.ConfigureSiteSettings)
                    ? new SettingsItem(
                        SettingsGroup.ApplicationSettings, 2, "SystemSettings",
                        new SettingsOpenPaneInfo(
                            PaneType.Angular,
                            "BI/Portal/Client/Settings/DesignerSettings.html",
                            SettingsText.TaskConfigureApplicationSettings,
                            WebCoreContent.Images_Settings_png,
                            IconNames.Settings,
                            "Pelvazo.OrganizationSettingsModel".PelvazoToCleanJson(),
                            "GarmeFen.Portal.Controls.DesignerSettingsView"),
                        (c, i) => c.OpenExistingOrNewPane(i))
                    : null;
            }
        }

        /// <summary>
        /// Needs organization MapConfiguration plus the Reporting license, the same license that
        /// gates Run As.
        /// </summary>
        private SettingsItem MapConfiguration
        {
            get
            {
                return CanPerform(OrganizationPermissionAction.MapConfiguration) &&
                       _licensedFeaturesProvider.IsLicensed("Feature.Reporting")
                    ? new SettingsItem(
                        SettingsGroup.ApplicationSettings, 1, "ConfigureMapSettings",
                        new SettingsOpenPaneInfo(
                            PaneType.Angular,
                            "mapSettings",
                            SettingsText.TaskConfigureMapSettings,
                            WebCoreContent.Images_Settings_png,
                            IconNames.Earth,
                            null,
                            "GarmeFen.Portal.Controls.MapSettingsView"),
                        (c, i) => c.OpenExistingOrNewPane(i))
                    : null;
            }
        }

        /// <summary>
        /// The security settings are converted to a view model and serialized each time this
        /// property is read. A change to them is therefore picked up by the next Items call.
        /// </summary>
        private SettingsItem Authentication
        {
            get
            {
                return CanPerformConfigureAuthentication()
                    ? new SettingsItem(
                        SettingsGroup.ApplicationSettings, 1, "ConfigureSecuritySettings",
                        new SettingsOpenPaneInfo(
                            PaneType.Angular,
                            "securityConfiguration",
                            AuthenticationText.TaskConfigureSecuritySettings,
                            WebCoreContent.Images_Settings_png,
                            IconNames.Security,
                            LegacyWebFormsSerializer.LegacyToJson(
                                SecurityConfigurationViewModel.FromServerModel(_securityProviderSettings.Value)),
                            "GarmeFen.Portal.Controls.SecurityConfigurationView"),
                        (c, i) => c.OpenExistingOrNewPane(i))
                    : null;
            }
        }

        /// <summary>
        /// Cloud and non-cloud use different rules. In the cloud with the
        /// RequireLicenseForCustomAuth switch off, only global ConfigureSiteSettings is needed.
        /// With the switch on, the CustomAuthentication license is also required. Off the cloud
        /// only tenant AdvancedConfiguration counts, which fails when there is no organization.
        /// </summary>
        private bool CanPerformConfigureAuthentication()
        {
            return _isInCloudSetting.Value
                ? CanPerform(GlobalPermissionAction.ConfigureSiteSettings) &&
                  (!PortalSwitch.RequireLicenseForCustomAuth.Enabled ||
                   _licensedFeaturesProvider.IsLicensed("Feature.CustomAuthentication"))
                : CanPerform(TenantPermissionAction.AdvancedConfiguration);
        }

        /// <summary>
        /// The callback ignores both arguments and opens the branding pane through
        /// OpenBrandingSettings. The false sits where ManageBackgroundTasksItem names
        /// handledByClient.
        /// </summary>
        private SettingsItem Appearance
        {
            get
            {
                return CanPerformConfigureBranding()
                    ? new SettingsItem(
                        SettingsGroup.ApplicationSettings, 1, "Branding",
                        new SettingsOpenPaneInfo(
                            PaneType.WebForms,
                            null,
                            SettingsText.TaskBranding),
                        (_, _) => OpenBrandingSettings(),
                        false,
                        "brandingSettings")
                    : null;
            }
        }

        /// <summary>
        /// Evaluated left to right with short-circuiting: when the legacy branding setting is off,
        /// neither the permission nor the license is checked.
        /// </summary>
        private bool CanPerformConfigureBranding()
        {
            return _legacyBranding.Value &&
                   CanPerform(GlobalPermissionAction.ConfigureSiteSettings) &&
                   _licensedFeaturesProvider.IsLicensed("GlobalPermissionAction.Customization");
        }

        /// <summary>
        /// Global ManageOrganizations permission only; it appears in the legacy list and in the
        /// new-UI System group.
        /// </summary>
        private SettingsItem Organizations
        {
            get
            {
                return CanPerform(GlobalPermissionAction.ManageOrganizations)
                       ? new SettingsItem(
                           SettingsGroup.Organizations, 2, "TenantManagement",
                           new SettingsOpenPaneInfo(
                               PaneType.Angular,
                               "tenantManagement",
                               SettingsText.TaskManageTenants,
                               WebCoreContent.Images_Settings_png,
                               IconNames.Settings),
                           (c, i) => c.OpenExistingOrNewPane(i))
                       : null;
            }
        }

        /// <summary>
        /// Order is database connection, background tasks, the three site entries, then API
        /// integration. ToArray keeps any nulls; LegacySettingsItems removes them later.
        /// </summary>
        private IReadOnlyList<SettingsItem> SystemItems()
        {
            return new[]
                {
                    DatabaseConnection,
                    ManageBackgroundTasksItem
                }
                .Concat(SystemSiteItems)
                .Append(ApiIntegration)
                .ToArray();
        }

        /// <summary>
        /// Only offered off the cloud and with ConfigureSiteSettings. Selecting it redirects the
        /// response to the Admin route with configTask set to Database instead of opening a pane.
        /// </summary>
        private SettingsItem DatabaseConnection
        {
            get
            {
                return CanPerform(GlobalPermissionAction.ConfigureSiteSettings) &&
                       !_isInCloudSetting.Value
                    ? new SettingsItem(
                        SettingsGroup.System, 2, "Database",
                        new SettingsOpenPaneInfo(
                            PaneType.None,
                            null,
                            InitializationText.Title_DatabaseConnection),
                        (_, _) => _response.RedirectToRoute("Admin", new { configTask = "Database" }))
                    : null;
            }
        }

        /// <summary>
        /// Used by both layouts. Its callback opens a new background-tasks pane rather than reusing
        /// an existing one. Title, icon and type name come from BackgroundTasksBootstrapPane.
        /// </summary>
        private SettingsItem ManageBackgroundTasksItem
        {
            get
            {
                return CanPerform(OrganizationPermissionAction.BackgroundTasks)
                    ? new SettingsItem(
                        SettingsGroup.System, 0, "ManageBackgroundTasks",
                        new SettingsOpenPaneInfo(
                            PaneType.Angular,
                            "backgroundTasks",
                            BackgroundTasksBootstrapPane.BackgroundTasksTitle,
                            BackgroundTasksBootstrapPane.BackgroundTasksIcon,
                            BackgroundTasksBootstrapPane.BackgroundTasksIconName,
                            null,
                            typeof(BackgroundTasksBootstrapPane).FullName),
                        (c, i) => c.OpenNewBackgroundTasksPane(i),
                        handledByClient: false,
                        "backgroundTasks")
                    : null;
            }
        }

        /// <summary>
        /// All three entries share the single ConfigureSiteSettings check, so a user gets all of
        /// them or none. The application log entry has no callback and uses PaneType.None.
        /// </summary>
        private IReadOnlyList<SettingsItem> SystemSiteItems
        {
            get
            {
                return CanPerform(GlobalPermissionAction.ConfigureSiteSettings)
                    ? new[]
                    {
                        new SettingsItem(
                            SettingsGroup.System, 2, "WebFarmManagement",
                            new SettingsOpenPaneInfo(
                                PaneType.Angular,
                                "webFarmManagement",
                                DiagnosticText.Title_WebFarmManagement,
                                WebCoreContent.Images_Settings_png,
                                IconNames.Settings),
                            (c, i) => c.OpenExistingOrNewPane(i)),
                        new SettingsItem(
                            SettingsGroup.System, 2, "Diagnostics",
                            new SettingsOpenPaneInfo(
                                PaneType.Angular,
                                "diagnostics",
                                DiagnosticText.Title_Diagnostics,
                                WebCoreContent.Images_Settings_png,
                                IconNames.Memory),
                            (c, i) => c.OpenExistingOrNewPane(i)),
                        new SettingsItem(
                            SettingsGroup.System, 2, "ApplicationLog",
                            new SettingsOpenPaneInfo(
                                PaneType.None,
                                null,
                                DiagnosticText.Title_ApplicationLog))
                    }
                    : Array.Empty<SettingsItem>();
            }
        }

        /// <summary>
        /// Gated by tenant AdvancedConfiguration, the same permission that enables Authentication
        /// outside the cloud.
        /// </summary>
        private SettingsItem ApiIntegration
        {
            get
            {
                return CanPerform(TenantPermissionAction.AdvancedConfiguration)
                    ? new SettingsItem(
                        SettingsGroup.System, 0, "ApiIntegration",
                        new SettingsOpenPaneInfo(
                            PaneType.Angular,
                            "apiIntegration",
                            DiagnosticText.Title_ApiIntegration,
                            WebCoreContent.Images_Settings_png,
                            IconNames.DataConnection),
                        (c, i) => c.OpenExistingOrNewPane(i))
                    : null;
            }
        }

        /// <summary>
        /// Allowed by organization UserAdmin or by global ManageSecurity, so a user without an
        /// organization can still get it through the global permission. Legacy UI shows it among
        /// user entries; new UI nests it under Security.
        /// </summary>
        private SettingsItem ManageUserProfiles
        {
            get
            {
                return CanPerform(OrganizationPermissionAction.UserAdmin) ||
                       CanPerform(GlobalPermissionAction.ManageSecurity)
                    ? _profile.IsUsingNewUI()
                        ? new SettingsItem(
                            SettingsGroup.User, 2, "ManageUserProfiles",
                            new SettingsOpenPaneInfo(
                                PaneType.React,
                                "Pelvazo.UserProfiles",
                                SettingsText.TaskManageUserProfiles,
                                WebCoreContent.Images_Settings_png),
                            (c, i) => c.OpenExistingOrNewReactPane(i))
                        : new SettingsItem(
                            SettingsGroup.User, 2, "ManageUserProfiles",
                            new SettingsOpenPaneInfo(
                                PaneType.WebForms,
                                "UserProfiles.ascx",
                                SettingsText.TaskManageUserProfiles),
                            (c, i) => c.ChangeTabContents(i))
                    : null;
            }
        }

        /// <summary>
        /// Collects site items, application settings, organizations and database connection, drops
        /// nulls, and only then decides on the heading. An empty list is returned as is, so no lone
        /// System heading appears.
        /// </summary>
        private IReadOnlyList<SettingsItem> AdminSystemItems()
        {
            var items = SystemSiteItems
                .Append(ApplicationSettings)
                .Append(Organizations)
                .Append(DatabaseConnection)
                .NotNull()
                .ToList();
            if (items.Any())
            {
                // The heading is added after the entries, unlike AdminItems, which puts its
                // heading first.
                items.Add(new SettingsItem(SettingsText.Heading_System, 2));
            }

            return items;
        }

        /// <summary>
        /// Chosen for GlobalPermissionAction arguments because it is the exact match; it checks the
        /// user without any organization.
        /// </summary>
        private bool CanPerform(GlobalPermissionAction action)
        {
            return _securityService.CanPerform(action, _user.User);
        }

        /// <summary>
        /// Receives every other enum, such as OrganizationPermissionAction and
        /// TenantPermissionAction, through boxing. It returns false without calling the security
        /// service when there is no organization.
        /// </summary>
        private bool CanPerform(Enum action)
        {
            return _organization != null &&
                   _securityService.CanPerform(_organization, action, _user.User);
        }

        /// <summary>
        /// Opens the branding pane in the current page's controller, reusing the first existing
        /// branding pane if there is one so repeated clicks do not stack duplicate panes.
        /// </summary>
        private void OpenBrandingSettings()
        {
            var controller = MultipaneViewController.ForPageKey(PageKey.Current);
            var pane = controller.Panes.OfType<BrandingSettingsBootstrapPane>().FirstOrDefault();
            if (pane == null)
            {
                // The return keeps the code from also calling SwitchPane with the null pane.
                controller.CreatePaneAndSwitch(_brandingSettingsBootstrapPaneFactory.CreateBootstrapPane());
                return;
            }

            controller.SwitchPane(pane);
        }
    }
}
