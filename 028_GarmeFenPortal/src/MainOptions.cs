/*
 * Builds the page-wide option items as lazy sequences: each public method is an iterator, so no
 * item is created until the caller enumerates the result. The switch checks in RibbonTabDebug
 * therefore run at enumeration time, not when the method is called. DebugItem is the shared
 * factory for the debug entries, so every entry under the Debug tab gets the same server handler
 * location and the same icon.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Debug = GarmeFen.Portal.OptionItemTypes.Debug;
using Help = GarmeFen.Portal.OptionItemTypes.Help;

namespace GarmeFen.Portal.ItemTypes
{
    /// <summary>
    /// The page-wide items of Main.aspx (MainOptionProvider): the Settings item on the quick
    /// launch (help) bar, and the Debug tab, shown only with the DebugRibbon switch and the old UI
    /// (as the resource containers' debug tabs are).
    /// </summary>
    public class MainOptions
    {
        /// <summary>
        /// Yields exactly one item, with no condition, so the Settings entry is offered on every
        /// enumeration; AllowUnlicensed is set to true only on this item in the file.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> RibbonTabQuickLaunch()
        {
            yield return new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(Help.Settings),
                Text = UserControlText.Group_Settings,
                ToolTip = UserControlText.Group_Settings,
                AllowUnlicensed = true,
                DisplayTargets = OptionDisplayTargets.Help,
                SortOrder = 1,
                ImageContentPath = PortalContent.Pages_Images_Settings_svg,
                IconName = IconNames.Settings
            };
        }

        public IEnumerable<PelvazoOptionItemBase> RibbonTabDebug()
        {
            // Both switches are read on each enumeration. When DebugRibbon is off or NewUI is on,
            // the result is an empty sequence rather than null, so callers can enumerate it
            // without a check.
            if (!PortalSwitch.DebugRibbon.Enabled || CoreSwitch.NewUI.Enabled)
                yield break;

            // The tab itself uses EventHandlerLocation.None, while each child built by DebugItem
            // uses Server.
            var tab = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Tabs.Debug),
                Text = "Debug",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 100
            };

            // Sort orders 1 to 12 follow the order of the Add calls. A new entry should take the
            // next number, 13, so that the list order and the sort order stay the same.
            tab.Items.Add(DebugItem(typeof(Debug.DoPostBack), "Post back", "Posts the page back to the server", 1));
            tab.Items.Add(DebugItem(typeof(Debug.TriggerItemsChanged), "Options changed", "Raises the options-changed event", 2));
            tab.Items.Add(DebugItem(typeof(Debug.TriggerPortalTabsChanged), "Panes changed", "Raises the panes-changed event", 3));
            tab.Items.Add(DebugItem(typeof(Debug.ThrowException), "Throw exception", "Throws an exception with no localized message", 4));
            tab.Items.Add(DebugItem(typeof(Debug.ThrowLocalizedException), "Throw localized exception", "Throws an exception with localized messages", 5));
            tab.Items.Add(DebugItem(typeof(Debug.ClearCache), "Clear cache", "Clears every cache of the portal", 6));
            tab.Items.Add(DebugItem(typeof(Debug.GarbageCollect), "Garbage collect", "Forces a garbage collection", 7));
            tab.Items.Add(DebugItem(typeof(Debug.ReloadCss), "Reload CSS", "Rebuilds the theme's style sheets", 8));
            tab.Items.Add(DebugItem(typeof(Debug.ExportSystemContent), "Export system content", "Saves the system content folder to disk", 9));
            tab.Items.Add(DebugItem(typeof(Debug.EvaluateEvents), "Evaluate events", "Evaluates every event's actions now", 10));
            tab.Items.Add(DebugItem(typeof(Debug.PurgeDeleted), "Purge deleted", "Removes every deleted resource", 11));
            tab.Items.Add(DebugItem(typeof(Debug.ResetDefaultRoles), "Reset default roles", "Resets every organization's default roles", 12));

            yield return tab;
        }

        /// <summary>
        /// Fixes the handler location and the debug icon for each entry. Callers supply only the
        /// type, texts and sort order, so every entry on the tab looks alike.
        /// </summary>
        private static RibbonItem DebugItem(System.Type name, string text, string toolTip, int sortOrder)
        {
            return new RibbonItem(EventHandlerLocation.Server)
            {
                Name = name,
                Text = text,
                ToolTip = toolTip,
                SortOrder = sortOrder,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Debug_svg
            };
        }
    }
}
