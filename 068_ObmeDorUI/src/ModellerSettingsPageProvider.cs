/*
 * Supplies the settings entries this module adds: a single gateway-management item, shown only
 * when the current user may manage the organization. Items asks the security service through
 * CanPerform, passing the injected organization and the user that the user provider reports at the
 * time of the call. When the check fails, the sequence is empty.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;
using ObmeDor.UI.Client.DataGatewayManagement;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Settings;

namespace ObmeDor.UI
{
    public class ModellerSettingsPageProvider : ISettingsPageProvider
    {
        private readonly ISecurityService _securityService;
        private readonly IOrganization _organization;
        private readonly IUserProvider _user;
        public ModellerSettingsPageProvider(ISecurityService securityService, IOrganization organization, IUserProvider user)
        {
            _securityService = securityService;
            _organization = organization;
            _user = user;
        }

        /// <summary>
        /// As an iterator method, this runs the permission check only when the sequence is
        /// enumerated, not when Items is called, so each enumeration checks again.
        /// </summary>
        public IEnumerable<SettingsItem> Items()
        {
            if (CanPerform(OrganizationPermissionAction.Manage))
            {
                // This version's settings groups have no integrations group (028's group provider
                // heads only these); PaneType names the pane's technology: an Angular route name.
                yield return new SettingsItem(
                    SettingsGroup.ApplicationSettings,
                    0,
                    "DataGatewayManagementView",
                    new SettingsOpenPaneInfo(
                        PaneType.Angular,
                        "dataGatewayManagement",
                        DataGatewayManagementText.Label_GatewayManagement,
                        WebCoreContent.Images_Settings_png,
                        IconNames.Settings,
                        null,
                        null),
                    (c, p) => c.OpenExistingOrNewPane(p),
                    false,
                    null);
            }
        }

        /// <summary>
        /// Reads _user.User on every call, so the check uses whichever user the provider returns at
        /// that moment.
        /// </summary>
        private bool CanPerform(OrganizationPermissionAction organizationPermissionAction)
        {
            return _securityService.CanPerform(_organization, organizationPermissionAction, _user.User);
        }
    }
}
