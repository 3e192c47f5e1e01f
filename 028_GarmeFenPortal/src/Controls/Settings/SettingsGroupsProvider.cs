/*
 * Gathers settings items from every registered page provider and sorts them into headed groups
 * with an image for the settings page. The items are grouped by their SettingsGroup value and
 * ordered by that enum's value. Each group is mapped to a localized heading and a content image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controls.Settings
{
    public class SettingsGroupsProvider : ISettingsGroupsProvider
    {
        /// <summary>
        /// The provider sequence is kept as given and enumerated again on every Groups call.
        /// </summary>
        private IEnumerable<ISettingsPageProvider> _pageProviders;

        public SettingsGroupsProvider(IEnumerable<ISettingsPageProvider> pageProviders)
        {
            _pageProviders = pageProviders;
        }

        /// <summary>
        /// Only groups that contain at least one item appear. If, for example, no provider returns
        /// Security items, there is no Security group. The result is ordered by the enum's numeric
        /// value, not by heading text.
        /// </summary>
        public IReadOnlyCollection<SettingsGroupItem> Groups()
        {
            return _pageProviders.SelectMany(p => p.Items())
                .GroupBy(i => i.Group)
                .OrderBy(g => g.Key)
                .Select(g => GroupItem(g.Key, g))
                .ToList();
        }

        /// <summary>
        /// Each known group gets its own heading and image. The Features group reuses the licensing
        /// image, and Organizations uses the Tenants heading. Any other enum value throws
        /// ArgumentOutOfRangeException, so adding a group value means adding a case here.
        /// </summary>
        private static SettingsGroupItem GroupItem(SettingsGroup group, IEnumerable<SettingsItem> items)
        {
            switch (group)
            {
                case SettingsGroup.User:
                    return new SettingsGroupItem(items, SettingsText.Heading_User, ContentUrlResolver.Instance.Create(PortalContent.Controls_Settings_Images_settings_user_jpg));
                case SettingsGroup.Security:
                    return new SettingsGroupItem(items, SettingsText.Heading_Security, ContentUrlResolver.Instance.Create(PortalContent.Controls_Settings_Images_settings_security_jpg));
                case SettingsGroup.Features:
                    return new SettingsGroupItem(items, SettingsText.Heading_Features, ContentUrlResolver.Instance.Create(PortalContent.Controls_Settings_Images_settings_licensing_jpg));
                case SettingsGroup.ApplicationSettings:
                    return new SettingsGroupItem(items, SettingsText.Heading_ApplicationSettings, ContentUrlResolver.Instance.Create(PortalContent.Controls_Settings_Images_settings_application_settings_jpg));
                case SettingsGroup.Organizations:
                    return new SettingsGroupItem(items, SettingsText.Heading_Tenants, ContentUrlResolver.Instance.Create(PortalContent.Controls_Settings_Images_settings_organizations_jpg));
                case SettingsGroup.System:
                    return new SettingsGroupItem(items, SettingsText.Heading_System, ContentUrlResolver.Instance.Create(PortalContent.Controls_Settings_Images_settings_system_jpg));
                default:
                    throw new ArgumentOutOfRangeException("group", group, null);
            }
        }
    }
}
