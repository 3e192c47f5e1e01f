/*
 * Builds ribbon combo boxes and drop-downs for number formatting: the number-format type, the
 * currency symbol and the display unit. Each factory sets the control's Value from the current
 * NumberFormat and fills Items with ToggleRibbonButtons that share the caller's Type as Name and
 * differ by IdSuffix and an increasing SortOrder. The number-format combo takes its item list from
 * GetSupportedNumberFormats and an icon for each item from the NumberFormatImage cache, and both
 * depend on the profile's option for sections-based formatting. The display-unit drop-down gets
 * its items from the public DisplayUnitOptions iterator, which callers may also enumerate on their
 * own.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.OptionItemTypes;

public static class RibbonNumberFormatComboHelper
{
    /// <summary>
    /// Stays null until NumberFormatImage is first read, and is reused after that.
    /// </summary>
    private static Dictionary<NumberFormatType, ContentPath> _numberFormatImage;

    /// <summary>
    /// Returns a new list on each call. The list order is also the SortOrder of the combo items:
    /// Cube gets 0 and so on up to Scientific with 6.
    /// </summary>
    private static List<NumberFormatType> GetSupportedNumberFormats(IOrganizationScopedProfile profile)
    {
        var supportedFormats = new List<NumberFormatType>
                               {
                                   NumberFormatType.Cube,
                                   NumberFormatType.General,
                                   NumberFormatType.Number,
                                   NumberFormatType.Currency,
                                   NumberFormatType.Accounting,
                                   NumberFormatType.Percent,
                                   NumberFormatType.Scientific
                               };

        // Custom is appended last, with SortOrder 7, only when the profile uses sections for
        // number formatting. The same option also makes the combo ReadOnly in
        // CreateNumberFormatCombo.
        if (profile.Options.IsUsingSectionsForNumberFormatting())
        {
            supportedFormats.Add(NumberFormatType.Custom);
        }

        return supportedFormats;
    }

    /// <summary>
    /// Gives one icon for each format that GetSupportedNumberFormats can return.
    /// CreateNumberFormatCombo looks it up with the indexer, so a format added to that list without
    /// an entry here throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<NumberFormatType, ContentPath> NumberFormatImage =>
            _numberFormatImage ??= new Dictionary<NumberFormatType, ContentPath>
                                   {
                                       [NumberFormatType.Cube] = PortalContent.Controls_TreeViews_DimensionTrees_Images_Cube_svg,
                                       [NumberFormatType.General] = PortalContent.Controls_UserControls_Images_FormattingNumberGeneral_svg,
                                       [NumberFormatType.Number] = PortalContent.Controls_UserControls_Images_FormattingNumberNumber_svg,
                                       [NumberFormatType.Currency] = PortalContent.Controls_UserControls_Images_FormattingNumberCurrency_svg,
                                       [NumberFormatType.Accounting] = PortalContent.Controls_UserControls_Images_FormattingNumberAccounting_svg,
                                       [NumberFormatType.Percent] = PortalContent.Controls_UserControls_Images_FormattingNumberPercent_svg,
                                       [NumberFormatType.Scientific] = PortalContent.Controls_UserControls_Images_FormattingNumberScientific_svg,
                                       [NumberFormatType.Custom] = PortalContent.Controls_UserControls_Images_FormattingNumberCustom_svg,
                                   };

    /// <summary>
    /// With the new UI the Width is 0, otherwise 10. The Value starts as the enum name of the
    /// current format type, which matches the Value of one of the items.
    /// </summary>
    public static ComboBox CreateNumberFormatCombo(EventHandlerLocation handledOn, Type name, string text, NumberFormat currentFormat, IOrganizationScopedProfile profile)
    {
        var numberFormat = new ComboBox(handledOn)
                           {
                               Name = name, Text = text, Value = currentFormat.FormatType.ToString(), SuppressTimeout = true,
                               Width = profile.IsUsingNewUI() ? 0 : 10,
                               ReadOnly = profile.Options.IsUsingSectionsForNumberFormatting()
                           };

        // For Custom, the Value becomes the custom format string instead of the text Custom, so
        // the combo shows the pattern itself.
        if (currentFormat.FormatType == NumberFormatType.Custom)
        {
            numberFormat.Value = currentFormat.CustomFormat;
        }

        // Incremented after each use, so the items get SortOrder 0, 1, 2 and so on in list order.
        var sortOrder = 0;
        var supportedNumberFormats = GetSupportedNumberFormats(profile);

        foreach (var numberFormatOption in supportedNumberFormats)
        {
            // Each item uses EventHandlerLocation.None, while the combo itself is handled at
            // handledOn. Concatenating with the empty string gives the same enum name as
            // ToString().
            numberFormat.Items.Add(new ToggleRibbonButton(EventHandlerLocation.None)
                                   {
                                       Text = numberFormatOption.GetLocalized(),
                                       ToolTip = numberFormatOption.GetLocalizedDescription(),
                                       Name = name,
                                       IdSuffix = numberFormatOption.ToString(),
                                       Value = "" + numberFormatOption,
                                       SortOrder = sortOrder++,
                                       ImageContentPath = NumberFormatImage[numberFormatOption],
                                       Size = OptionItemSize.Big
                                   });
        }

        return numberFormat;
    }

    /// <summary>
    /// The Value is the current currency symbol, and the combo is enabled only when the format
    /// supports a currency symbol. The Width is 5 with the new UI and 3 otherwise. The four items
    /// take SortOrder 0 to 3.
    /// </summary>
    public static ComboBox CreateCurrencyFormatCombo(EventHandlerLocation handledOn, Type name, string text, NumberFormat currentFormat, IOrganizationScopedProfile profile)
    {
        var currency = new ComboBox(handledOn)
                       {
                           Name = name, Text = text, Value = currentFormat.CurrencySymbol, ToolTip = UserControlText.ToolTip_CurrencySymbol,
                           RichTooltip = new RichTooltip(UserControlText.ToolTip_CurrencySymbol_Title,
                                                         UserControlText.ToolTip_CurrencySymbol,
                                                         "T_Table_NumberStyle"),
                           Enabled = currentFormat.SupportsCurrencySymbol(),
                           Width = profile.IsUsingNewUI() ? 5 : 3
                       };

        var sortOrder = 0;

        currency.Items.AddRange(new[]
                                {
                                    new ToggleRibbonButton(EventHandlerLocation.None)
                                    {
                                        // Text and Value are the same localized label, so choosing
                                        // an item sets the combo to the symbol exactly as
                                        // displayed. IdSuffix stays a fixed English word for each
                                        // item.
                                        Text = FormattedNumberText.Label_Currency_Dollar, Value = FormattedNumberText.Label_Currency_Dollar, Name = name,
                                        IdSuffix = "Dollar", SortOrder = sortOrder++, Size = OptionItemSize.VerySmall
                                    },
                                    new ToggleRibbonButton(EventHandlerLocation.None)
                                    {
                                        Text = FormattedNumberText.Label_Currency_Euro, Value = FormattedNumberText.Label_Currency_Euro, Name = name,
                                        IdSuffix = "Euro", SortOrder = sortOrder++, Size = OptionItemSize.VerySmall
                                    },
                                    new ToggleRibbonButton(EventHandlerLocation.None)
                                    {
                                        Text = FormattedNumberText.Label_Currency_Pound, Value = FormattedNumberText.Label_Currency_Pound, Name = name,
                                        IdSuffix = "Pound", SortOrder = sortOrder++, Size = OptionItemSize.VerySmall
                                    },
                                    new ToggleRibbonButton(EventHandlerLocation.None)
                                    {
                                        Text = FormattedNumberText.Label_Currency_Yen, Value = FormattedNumberText.Label_Currency_Yen, Name = name,
                                        IdSuffix = "Yen", SortOrder = sortOrder++, Size = OptionItemSize.VerySmall
                                    }
                                });

        return currency;
    }

    /// <summary>
    /// The drop-down is enabled only when the current format type supports display units, and it
    /// allows just one checked item. The Width follows the same rule as the number-format combo: 0
    /// with the new UI, otherwise 10.
    /// </summary>
    public static DropDown CreateDisplayUnitFormatOption(EventHandlerLocation handledOn, Type name, NumberFormat currentFormat, IOrganizationScopedProfile profile)
    {
        var displayUnits = new DropDown(handledOn) { Name = name, Enabled = DisplayUnit.NumberFormatSupportsDisplayUnits(currentFormat.FormatType) };

        displayUnits.Width = profile.IsUsingNewUI() ? 0 : 10;
        displayUnits.SingleSelect = true;

        // AddRange enumerates the lazy iterator right here; commandTypeName is left at its default
        // of null.
        displayUnits.Items.AddRange(DisplayUnitOptions(handledOn, name, currentFormat.DisplayUnits));

        return displayUnits;
    }

    /// <summary>
    /// A deferred iterator: each enumeration runs the loop again and starts sortOrder at 0. It
    /// yields one button for each DisplayUnitType value, in the order Enum.GetValues returns them.
    /// Unlike the other factories, the buttons are handled at handledOn and carry commandTypeName.
    /// </summary>
    public static IEnumerable<ToggleRibbonButton> DisplayUnitOptions(
            EventHandlerLocation handledOn,
            Type name,
            DisplayUnitType selection,
            string commandTypeName = null)
    {
        int sortOrder = 0;

        foreach (DisplayUnitType displayUnitType in Enum.GetValues(typeof(DisplayUnitType)))
        {
            var displayUnitOption =
                    new ToggleRibbonButton(handledOn)
                    {
                        Name = name,
                        Text = displayUnitType.GetLocalized(),
                        ToolTip = displayUnitType.GetLocalizedDescription(),
                        Value = displayUnitType.ToString(),
                        IdSuffix = displayUnitType.ToString(),
                        CommandTypeName = commandTypeName,
                        SortOrder = sortOrder++,
                        Size = OptionItemSize.VerySmall,
                        Checked = displayUnitType == selection
                    };

            // Only the button whose type equals selection is Checked; if selection matches no
            // value, none is checked.
            yield return displayUnitOption;
        }
    }
}
