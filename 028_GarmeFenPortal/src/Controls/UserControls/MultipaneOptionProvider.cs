/*
 * Builds the Home ribbon tab for pane handling, with three commands to close one tab, all tabs or
 * the other tabs, whose handlers run on the client. Items yields the tab only when at least one
 * pane exists and the profile is not on the new UI. Otherwise the sequence is empty. Close is the
 * large captioned button with sort order 100. Close all and close others are small tooltip-only
 * buttons at 101 and 102, stacked in the top and bottom rows of the same Tabs group.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// This option provider handles the UI elements of the pane handling control itself.
    /// </summary>
    public class MultipaneOptionProvider
    {
        /// <summary>
        /// Both values are fixed at construction and read only when Items is enumerated.
        /// </summary>
        private int _numberOfPanes;
        private IOrganizationScopedProfile _profile;

        public MultipaneOptionProvider(int numberOfPanes, IOrganizationScopedProfile profile)
        {
            _numberOfPanes = numberOfPanes;
            _profile = profile;
        }

        /// <summary>
        /// Lazy iterator, so the check runs on each enumeration and builds new items each time.
        /// Because of the short-circuit, with zero panes the profile is never read and may be null.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> Items
        {
            get
            {
                if (_numberOfPanes > 0 && !_profile.IsUsingNewUI())
                    yield return HomeTab();
            }
        }

        /// <summary>
        /// Starts from the standard Home tab item and adds the three close buttons into it.
        /// </summary>
        static RibbonItem HomeTab()
        {
            var result = Home.CreateOptionItem();
            result.Items.Add(CloseRibbonItem());
            result.Items.Add(CloseAllRibbonItem());
            result.Items.Add(CloseOtherRibbonItem());
            return result;
        }

        /// <summary>
        /// Large button with a visible caption. The other two buttons rely on tooltips only.
        /// </summary>
        static RibbonItem CloseRibbonItem()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(Close),
                Text = UserControlText.Menu_CloseTab,
                SortOrder = 100,
                Group = UserControlText.Group_Tabs,
                ImageContentPath = PortalContent.Pages_Images_Close_svg,
                Accelerator = "q q",
                Shortcuts = { "ctrl+q" }
            };
        }

        /// <summary>
        /// Top half of the small stacked pair next to Close.
        /// </summary>
        static RibbonItem CloseAllRibbonItem()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(CloseAll),
                ToolTip = UserControlText.Menu_CloseAllTabs,
                SortOrder = 101,
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Group = UserControlText.Group_Tabs,
                ImageContentPath = PortalContent.Controls_UserControls_Images_CloseAll_svg,
                Accelerator = "q a",
                Shortcuts = { "alt+shift+q" }
            };
        }

        /// <summary>
        /// Bottom half of the stacked pair. It closes every pane except the kept one.
        /// </summary>
        static RibbonItem CloseOtherRibbonItem()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(CloseOtherPanes),
                ToolTip = UserControlText.Menu_CloseOtherTabs,
                SortOrder = 102,
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Group = UserControlText.Group_Tabs,
                ImageContentPath = PortalContent.Controls_UserControls_Images_CloseOtherTabs_svg,
                Accelerator = "q r",
                Shortcuts = { "ctrl+alt+q" }
            };
        }
    }
}
