/*
 * Extension checks that enable each newer portal panel only when the profile uses the new UI and
 * the matching portal switch is on.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers
{
    static class PortalSwitchExtensions
    {
        public static bool IsUsingQueryDesignPanel(this IProfileOptions profileOptions)
        {
            return profileOptions.IsUsingNewUI() && PortalSwitch.QueryDesignPanel.Enabled;
        }
        public static bool IsUsingResourceExplorerPickerMode(this IProfileOptions profileOptions)
        {
            return profileOptions.IsUsingNewUI() && PortalSwitch.ResourceExplorerPickerMode.Enabled;
        }
        public static bool IsUsingResourceExplorerSaveAs(this IProfileOptions profileOptions)
        {
            return profileOptions.IsUsingNewUI() && PortalSwitch.ResourceExplorerSaveAs.Enabled;
        }

        /// <summary>
        /// Follows the same rule with the operands swapped; because &amp;&amp; short-circuits, the
        /// profile is consulted only when the switch is on.
        /// </summary>
        public static bool IsUsingNewCalcMemberDesignPanel(this IProfileOptions profileOptions)
        {
            return PortalSwitch.NewCalcMemberDesignPanel.Enabled && profileOptions.IsUsingNewUI();
        }
    }
}
