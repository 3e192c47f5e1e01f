/*
 * Builds the print-related ribbon items from an object's current print settings and the user's
 * profile: a print preview button or split button, plus orientation, page size, margins and page
 * numbering. Every top-level item takes its sort order from one counter that starts at
 * initialSortOrder and rises by one per item, so items sort in the order they are built. Print
 * settings may be absent; the preview is then a standalone button, and no orientation or page size
 * child is checked. The profile's IsUsingNewUI decides whether top-level items show text and in
 * what order the standalone items come.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.OptionItemTypes.Home.Printing;
using GarmeFen.Portal.Pages;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.RibbonHelpers
{
    public class PrintOptionItemProvider
    {
        /// <summary>
        /// hasPrintSettings may be null, which leaves _printSettings null. The profile is kept in
        /// fmi for the later UI checks.
        /// </summary>
        public PrintOptionItemProvider(IHasPrintSettings hasPrintSettings, string group, int initialSortOrder, IOrganizationScopedProfile profile, string idSuffix = "")
        {
            fmi = profile;
            this._printSettings = hasPrintSettings?.PrintSettings;
            GroupName = group;
            IdSuffix = idSuffix;
            SortOrder = initialSortOrder;
        }
        /// <summary>
        /// Get the Print Popup button when we can use a button or split button (depending on whether we have settings).
        /// </summary>
        /// <param name="displayTarget"></param>
        /// <returns></returns>
        public RibbonItem BuildPrintPreviewButton(OptionDisplayTargets displayTarget)
        {
            // Only the split path builds a submenu from the settings; with no settings the
            // standalone button is returned.
            return _printSettings == null ? BuildPrintPreviewStandalone(displayTarget) : BuildPrintPreviewSplitButton(displayTarget);
        }

        /// <summary>
        /// Gets the Print Preview button (will not have submenu items and always displays on the toolbar)
        /// </summary>
        /// <param name="displayTarget"></param>
        /// <returns></returns>
        public RibbonItem BuildPrintPreviewStandalone(OptionDisplayTargets displayTarget)
        {
            var result = new RibbonItem();
            SetCommonOptions(result);

            // Differs from the split version only in its accelerator string and in having no
            // submenu.
            SetPrintPreviewOptions(result, displayTarget, "p p");
            return result;
        }

        /// <summary>
        /// Get the Print Preview button with attached split options
        /// </summary>
        /// <param name="displayTarget"></param>
        /// <returns></returns>
        private RibbonItem BuildPrintPreviewSplitButton(OptionDisplayTargets displayTarget)
        {
            var result = new ClientControls.Ribbon.SplitButton();
            SetCommonOptions(result);

            SetPrintPreviewOptions(result, displayTarget, "p");

            // Sort order example: with initialSortOrder 10, the split button takes 10, then
            // orientation 11, page size 12, margins 13 and page numbering 14. The counter is left
            // at 15.
            result.Items.Add(BuildOrientationForSubmenu());
            result.Items.Add(BuildPageSizeForSubmenu());
            result.Items.Add(BuildMargins());
            result.Items.Add(BuildPageNumbersForSubmenu(CurrentPageNumbering, typeof(PageNumbers)));
            return result;
        }

        /// <summary>
        /// Returns the standalone 6.5 print options (which are to be added to the bi-analysis toolbar)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<RibbonItem> BuildStandalonePrintItems()
        {
            // This is an iterator, so nothing is built and no sort order is used until the
            // sequence is enumerated. Enumerating it twice builds new items with higher sort
            // orders. The old UI puts the print preview first and margins before page numbering;
            // the new UI leaves out the preview and swaps those two.
            if (!this.fmi.IsUsingNewUI())
            {
                yield return BuildPrintPreviewStandalone(OptionDisplayTargets.Ribbon);
            }
            yield return BuildOrientationDropDown();
            yield return BuildPageSizeDropDown();
            if (this.fmi.IsUsingNewUI())
            {
                yield return BuildPageNumbersDropDown(CurrentPageNumbering, typeof(PageNumbers), "p n");
                yield return BuildMargins("p m");
            }
            else
            {
                yield return BuildMargins("p m");
                yield return BuildPageNumbersDropDown(CurrentPageNumbering, typeof(PageNumbers), "p n");
            }
        }

        /// <summary>
        /// Each call uses up one value of the shared counter, so the order of calls fixes the
        /// display order.
        /// </summary>
        private void SetCommonOptions(RibbonItem item)
        {
            item.Enabled = true;
            item.IdSuffix = this.IdSuffix;
            item.Group = this.GroupName;
            item.SortOrder = this.SortOrder++;
        }
        /// <summary>
        /// Server-handled. The accelerator is optional and is left out for the submenu copy.
        /// </summary>
        private RibbonItem BuildMargins(string accelerator = null)
        {
            var result = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(Margins),
                Text = UserControlText.Label_Margins + ControlText.Elllipsis,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_MarginSize_Title, UserControlText.ToolTip_MarginSize, 
                    "T_Analysis_PrintDesignMargins"),
                DisplayTargets = OptionDisplayTargets.Ribbon,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageMargins_svg,
                Accelerator = accelerator,
                CloseMenuOnAction = true,
            };
            SetCommonOptions(result);
            return result;
        }

        private RibbonItem BuildOrientationForSubmenu()
        {
            var result = new RibbonItem();
            SetCommonOptions(result);
            SetOrientationOptions(result, this.fmi);
            return result;
        }

        /// <summary>
        /// The dropdown variant is single-select and carries an accelerator;
        /// BuildOrientationForSubmenu makes a plain item without one.
        /// </summary>
        private ClientControls.Ribbon.DropDown BuildOrientationDropDown()
        {
            var result = new ClientControls.Ribbon.DropDown { SingleSelect = true };
            SetCommonOptions(result);
            SetOrientationOptions(result, this.fmi, "p o");
            return result;
        }

        /// <summary>
        /// The parent is not handled itself; each orientation value becomes a server-handled child.
        /// In the old UI the parent's text is the current orientation, read from _printSettings
        /// directly, so that path expects settings to be present. The new UI shows no text.
        /// </summary>
        private void SetOrientationOptions(RibbonItem item, IOrganizationScopedProfile profile, string accelerator = null)
        {
            item.Name = typeof(Orientation);
            item.HandledOn = EventHandlerLocation.None;
            item.DisplayTargets = OptionDisplayTargets.Ribbon;
            item.Text = profile.IsUsingNewUI() ? null : _printSettings.Orientation.GetLocalized();
            item.RichTooltip = new RichTooltip(UserControlText.Label_Orientation, UserControlText.ToolTip_Orientation, 
                "T_Analysis_PrintDesignOrientation");
            item.ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageOrientation_svg;
            item.Accelerator = accelerator;

            // Children number their own sort order from 0, apart from the shared counter. The
            // child equal to the current orientation is checked; with no settings, none is.
            int sortOrder = 0;
            foreach (var orientation in EnumExtensions.AllEnumValuesAsT<PrintPageOrientation>())
            {
                var ribbonItem = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(Orientation),
                    IdSuffix = orientation.ToString(),
                    Value = orientation.ToValueString(),
                    Text = orientation.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Group = GroupName,
                    Size = OptionItemSize.VerySmall,
                    Checked = this._printSettings?.Orientation == orientation,
                    SortOrder = sortOrder++
                };
                item.Items.Add(ribbonItem);
            }
        }

        private RibbonItem BuildPageSizeForSubmenu()
        {
            var result = new RibbonItem();
            SetCommonOptions(result);
            SetPageSizeOptions(result);
            return result;
        }

        private ClientControls.Ribbon.DropDown BuildPageSizeDropDown()
        {
            var result = new ClientControls.Ribbon.DropDown {SingleSelect = true};
            SetCommonOptions(result);
            SetPageSizeOptions(result, "p s");
            return result;
        }

        private void SetPageSizeOptions(RibbonItem item, string accelerator = null)
        {
            item.Name = typeof(PageSize);
            item.HandledOn = EventHandlerLocation.None;
            item.DisplayTargets = OptionDisplayTargets.Ribbon;
            // Same text rule as orientation: the old UI shows the current page size, read directly
            // from the settings.
            item.Text = fmi.IsUsingNewUI() ? null : _printSettings.PageSize.GetLocalized();
            item.RichTooltip = new RichTooltip(UserControlText.ToolTip_PageSize_Title, UserControlText.ToolTip_PageSize, 
                "T_Analysis_PrintDesignPageSize");
            item.ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageSize_svg;
            item.Accelerator = accelerator;

            // One child per PrintPageSize value, sorted from 0 and checked when it equals the
            // current size.
            int sortOrder = 0;
            foreach (var size in EnumExtensions.AllEnumValuesAsT<PrintPageSize>())
            {
                var ribbonItem = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(PageSize),
                    IdSuffix = size.ToString(),
                    Value = size.ToValueString(),
                    Text = size.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Group = GroupName,
                    Size = OptionItemSize.VerySmall,
                    Checked = this._printSettings?.PageSize == size,
                    SortOrder = sortOrder++
                };
                item.Items.Add(ribbonItem);
            }
        }

        /// <summary>
        /// Static because it uses no instance state. It makes the item client-handled, uses the
        /// print popup URL as its value, and adds ctrl+p to the item's existing shortcuts.
        /// </summary>
        private static void SetPrintPreviewOptions(RibbonItem ribbonItem, OptionDisplayTargets displayTarget, string accelerator)
        {
            ribbonItem.Name = typeof(Print);
            ribbonItem.HandledOn = EventHandlerLocation.Client;
            ribbonItem.Enabled = true;
            ribbonItem.Text = UserControlText.Menu_Print;
            ribbonItem.ToolTip = UserControlText.Menu_Print;
            ribbonItem.IconClass = PortalContent.Pages_Images_Print_svg.CssClass();
            ribbonItem.DisplayTargets = displayTarget;
            ribbonItem.Value = PrintPopup.PrintPopupUrl;
            ribbonItem.Accelerator = accelerator;
            ribbonItem.Shortcuts.Add("ctrl+p");
            ribbonItem.IconName = (string)IconNames.Print;
        }

        /// <summary>
        /// Without settings this falls back to the enum's zero value, so that value shows as
        /// checked.
        /// </summary>
        private PageNumbering CurrentPageNumbering => this._printSettings?.SectionOptions.PageNumbering ?? 0;

        /// <summary>
        /// Unlike the other builders, this does not call SetCommonOptions; SetPageNumbersOptions
        /// takes the next sort order and the group itself.
        /// </summary>
        public RibbonItem BuildPageNumbersDropDown(PageNumbering currentValue, System.Type name, string accelerator = null)
        {
            var ribbonItem = new ClientControls.Ribbon.DropDown { SingleSelect = true };
            this.SetPageNumbersOptions(ribbonItem, currentValue, name, accelerator);
            return ribbonItem;
        }

        public RibbonItem BuildPageNumbersForSubmenu(PageNumbering currentValue, System.Type name )
        {
            var ribbonItem = new RibbonItem();
            this.SetPageNumbersOptions(ribbonItem, currentValue, name);
            return ribbonItem;
        }

        /// <summary>
        /// Child values use the enum name (ToString), whereas orientation and page size children
        /// use ToValueString, so anything reading Value gets a different form here.
        /// </summary>
        private void SetPageNumbersOptions(RibbonItem ribbonItem, PageNumbering currentValue, System.Type name, string accelerator = null)
        {
            ribbonItem.Name = name;
            ribbonItem.HandledOn = EventHandlerLocation.None;
            ribbonItem.SortOrder = this.SortOrder++;
            ribbonItem.Enabled = true;
            ribbonItem.Group = this.GroupName;
            ribbonItem.Text = fmi.IsUsingNewUI() ? null : UserControlText.Label_PageNumbering;
            ribbonItem.ToolTip = UserControlText.Tooltip_PageNumbering;
            ribbonItem.RichTooltip = new RichTooltip(UserControlText.Tooltip_PageNumbering_Title,
                UserControlText.Tooltip_PageNumbering, "T_Analysis_PrintDesignPageNumbers");
            ribbonItem.DisplayTargets = OptionDisplayTargets.Ribbon;
            ribbonItem.ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageNumber_svg;
            ribbonItem.Accelerator = accelerator;

            // Exactly one child is checked when currentValue is one of the enum's defined values.
            int sortOrder = 0;
            foreach (var pageNumbering in EnumExtensions.AllEnumValuesAsT<PageNumbering>())
            {
                var item = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = name,
                    IdSuffix = pageNumbering.ToString(),
                    Value = pageNumbering.ToString(),
                    Text = pageNumbering.GetLocalized(),
                    Size = OptionItemSize.VerySmall,
                    Checked = pageNumbering == currentValue,
                    SortOrder = sortOrder++
                };
                ribbonItem.Items.Add(item);
            }
        }

        /// <summary>
        /// GroupName and IdSuffix are fixed at construction; SortOrder is the mutable counter
        /// shared by every builder.
        /// </summary>
        private string GroupName { get;  }
        private string IdSuffix { get; }
        private int SortOrder { get; set; }

        private IOrganizationScopedProfile fmi;

        [CanBeNull]
        private readonly PrintOptions _printSettings;

    }
}
