/*
 * Builds the ribbon controls for formatting table cells: font face and size, bold, italic, text
 * decorations, font and background colours, clear formatting, horizontal alignment, cell margin
 * and borders. Each control starts from a map of the current style values, and theme values fill
 * in where that map gives none. The constructor stores that map, the theme manager and the font
 * provider in fields, creates every item through the private create methods, then gives out sort
 * order, group, handler location and enabled state. The border items come from a lazy iterator, so
 * they are only built when Items is enumerated. A static table maps each formatting option type to
 * the style property it edits.
 */
using GarmeFen.Core.Security;
using GarmeFen.Portal.OptionItemTypes.Formatting;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controllers;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Portal.Helpers;
using GarmeFen.Core.Localization;
using Pelvazo.UI.OptionItems;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using BC = GarmeFen.Resources.Themes.ThemeComponents.BaseComponent;
using Formatting = GarmeFen.Portal.OptionItemTypes.Formatting;
using Range = System.Web.UI.WebControls.Unit;

namespace GarmeFen.Portal.Controls.UserControls.RibbonHelpers
{
    // The ribbon's spin edit, not the Web control UserControls.SpinEdit (found first from this namespace).
    using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;

    /// <summary>
    /// An instance does all its work in the constructor; Items is its only output. The three
    /// private fields are kept because the create methods read them, and because the deferred
    /// border builder still reads them when Items is enumerated after construction.
    /// </summary>
    public class RibbonFormattingHelper
    {
        /// <summary>
        /// Panel row shared by the alignment toggles and the margin spin edit, so a panel layout
        /// shows them on one row. It is internal, so other types in the assembly can use the same
        /// row name.
        /// </summary>
        internal const string CellLayoutRow = "CellLayout";
        private const string FontRow = "Font";
        private const string TextDecorationRow = "TextDecoration";
        /// <summary>
        /// Panel row shared by the clear formatting button and both colour buttons; only the colour
        /// buttons also join ColoringRowGroup.
        /// </summary>
        internal const string ColoringRow = "CellColoring";
        /// <summary>
        /// Each align create method sets this as PanelRowGroup, but the constructor then overwrites
        /// it with "Alignment". Items built by the constructor therefore never keep this value.
        /// </summary>
        private const string TextAlignmentRowGroup = "TextAlignment";
        /// <summary>
        /// Row group shared by the bold, italic, underline, line-through and overline toggles.
        /// </summary>
        private const string TextDecorationGroup = "TextStyle";
        /// <summary>
        /// Row group set by CreateColorButton, so the font colour and background colour buttons are
        /// grouped together.
        /// </summary>
        internal const string ColoringRowGroup = "Colors";

        /// <summary>
        /// Maps each formatting option type to the style property it changes. The mapping is
        /// many-to-one: Underline, LineThrough and OverLine all map to TextDecoration, and the
        /// three align types all map to Alignment. So a StyleProperty cannot be turned back into a
        /// single option type through this table.
        /// </summary>
        private static readonly Dictionary<Type, StyleProperty> _styleProperties = new Dictionary<Type, StyleProperty>
                                                                                         {
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         FontFace),
                                                                                                 StyleProperty.FontFamily
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         FontSize),
                                                                                                 StyleProperty.FontSize
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.Bold),
                                                                                                 StyleProperty
                                                                                                     .FontWeight
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.Italic),
                                                                                                 StyleProperty
                                                                                                     .FontStyle
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         Underline),
                                                                                                 StyleProperty
                                                                                                     .TextDecoration
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         LineThrough),
                                                                                                 StyleProperty
                                                                                                     .TextDecoration
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         OverLine),
                                                                                                 StyleProperty
                                                                                                     .TextDecoration
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         BackgroundColor),
                                                                                                 StyleProperty
                                                                                                     .BackgroundColor
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         FontColor),
                                                                                                 StyleProperty.ForeColor
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         TopBorderWidth),
                                                                                                 StyleProperty
                                                                                                     .BorderTopWidth
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         TopBorderColor),
                                                                                                 StyleProperty
                                                                                                     .BorderTopColor
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         TopBorderStyle),
                                                                                                 StyleProperty
                                                                                                     .BorderTopStyle
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         LeftBorderWidth),
                                                                                                 StyleProperty
                                                                                                     .BorderLeftWidth
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         LeftBorderColor),
                                                                                                 StyleProperty
                                                                                                     .BorderLeftColor
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         LeftBorderStyle),
                                                                                                 StyleProperty
                                                                                                     .BorderLeftStyle
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         RightBorderWidth),
                                                                                                 StyleProperty
                                                                                                     .BorderRightWidth
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         RightBorderColor),
                                                                                                 StyleProperty
                                                                                                     .BorderRightColor
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         RightBorderStyle),
                                                                                                 StyleProperty
                                                                                                     .BorderRightStyle
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         BottomBorderWidth),
                                                                                                 StyleProperty
                                                                                                     .BorderBottomWidth
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         BottomBorderColor),
                                                                                                 StyleProperty
                                                                                                     .BorderBottomColor
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         BottomBorderStyle),
                                                                                                 StyleProperty
                                                                                                     .BorderBottomStyle
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         Margin),
                                                                                                 StyleProperty
                                                                                                     .Margin
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         LeftAlign),
                                                                                                 StyleProperty
                                                                                                     .Alignment
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         CenterAlign),
                                                                                                 StyleProperty
                                                                                                     .Alignment
                                                                                                 },
                                                                                             {
                                                                                                 typeof(
                                                                                                     Formatting.
                                                                                                         RightAlign),
                                                                                                 StyleProperty
                                                                                                     .Alignment
                                                                                                 },
                                                                                         };

        /// <summary>
        /// Returns the static dictionary itself, not a copy, so any change a caller makes is seen
        /// by every other user of the table.
        /// </summary>
        public static Dictionary<Type, StyleProperty> StyleProperties
        {
            get { return _styleProperties; }
        }

        /// <summary>
        /// Built as a lazy concatenation in the constructor, in this order: text items, then
        /// alignment items, then border items, then the margin item. That sequence order differs
        /// from the SortOrder values.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> Items { get; private set; }
        /// <summary>
        /// Kept by reference, not copied. The border builder reads it only when Items is
        /// enumerated, so changes made to the dictionary before then show up in the border items.
        /// FontSize and Margin must be present because they are read through the indexer, which
        /// throws KeyNotFoundException on a missing key.
        /// </summary>
        private readonly Dictionary<StyleProperty, string> _currentFormatting;
        private readonly GarmeFen.Resources.Themes.IThemeManager _resourceThemeManager;
        private readonly GarmeFen.Portal.Helpers.IFontProvider _fontProvider;

        /// <summary>
        /// The Enum arguments are theme component keys. The colour buttons fall back to them when
        /// no current colour is set, and the border helper gets the border ones. sortOrder is the
        /// first SortOrder to give out. anyCellSelected controls the enabled state of almost every
        /// item, and the two header flags only reach the cell border builder.
        /// </summary>
        public RibbonFormattingHelper(Dictionary<StyleProperty, string> currentFormatting, EventHandlerLocation handlerLocation, string stylingGroupName, string alignmentGroupName, string cellGroupName, int sortOrder, GarmeFen.Resources.Themes.IThemeManager resourceThemeManager, GarmeFen.Portal.Helpers.IFontProvider fontProvider, Enum backgroundColorComponent, Enum fontColorComponent, Enum topBorderColorComponent, Enum leftBorderColorComponent, Enum rightBorderColorComponent, Enum bottomBorderColorComponent, Enum tableBorderColorComponent, Enum tableBorderStyleComponent, Enum tableBorderWidthComponent, bool anyCellSelected, bool allColumnHeadersSelected, bool allRowHeadersSelected, IOrganizationScopedProfile profile)
        {
            // The fields must be set before any Create call below, because those methods read
            // _currentFormatting, _resourceThemeManager and _fontProvider.
            _currentFormatting = currentFormatting;
            _resourceThemeManager = resourceThemeManager;
            _fontProvider = fontProvider;
            // Kept in a local as well as in the array, so it can be enabled again after the loop
            // has disabled every text item.
            RibbonItem clearFormattingOption = CreateClearFormattingOption();
            // The array order sets the SortOrder sequence: the font combo gets the first number
            // and clear formatting the tenth.
            RibbonItem[] textItems =
            {
                CreateFontFaceCombo(profile),
                CreateFontSizeSpinEdit(),
                CreateBoldOption(),
                CreateItalicOption(),
                CreateUnderlineOption(),
                CreateLineThroughOption(),
                CreateOverLineOption(),
                CreateFontColorButton(fontColorComponent),
                CreateBackgroundColorButton(backgroundColorComponent),
                clearFormattingOption
            };

            // Post-increment numbers the items S through S+9 for a starting value S and leaves
            // sortOrder at S+10. Every text item is enabled only when some cell is selected.
            foreach (RibbonItem it in textItems)
            {
                it.SortOrder = sortOrder++;
                it.Group = stylingGroupName;
                it.HandledOn = handlerLocation;
                it.Enabled = anyCellSelected;
            }
            // With no selection, every text item is disabled except clear formatting. It stays
            // usable, and its tooltip changes to the text about clearing unused formatting.
            if (!anyCellSelected)
            {
                clearFormattingOption.Enabled = true;
                clearFormattingOption.ToolTip = CellSetText.Tooltip_ClearUnusedFormatting;
            }

            RibbonItem[] alignLocationItems =
            {
                CreateLeftAlignOption(currentFormatting),
                CreateCenterOption(currentFormatting),
                CreateRightAlignOption(currentFormatting),
            };
            // Leaves a gap of five numbers. With S = 100, the text items take 100 to 109,
            // sortOrder becomes 110 after the loop and 115 here, so the alignment toggles get 115,
            // 116 and 117.
            sortOrder += 5;
            foreach (RibbonItem it in alignLocationItems)
            {
                it.SortOrder = sortOrder++;
                // In the new UI the alignment toggles join the styling group. Otherwise they go to
                // their own alignment group.
                it.Group = profile.IsUsingNewUI() ? stylingGroupName : alignmentGroupName;
                it.HandledOn = handlerLocation;
                it.Enabled = anyCellSelected;
                it.PanelRow = CellLayoutRow;
                // Set after creation, so it replaces the TextAlignment row group that each align
                // create method assigned.
                it.PanelRowGroup = "Alignment";
            }

            // The margin spin edit takes the next number after alignment, S+18 in the S = 100
            // example, 118. sortOrder then moves to S+19.
            RibbonItem marginItem = CreateMarginSpinEdit(currentFormatting, profile);
            // Same choice as for alignment: the styling group in the new UI, otherwise the
            // separate cell group.
            marginItem.Group = profile.IsUsingNewUI() ? stylingGroupName : cellGroupName;
            marginItem.HandledOn = handlerLocation;
            marginItem.Enabled = anyCellSelected;
            marginItem.SortOrder = sortOrder++;

            // The query is an identity projection over an iterator, so nothing inside
            // BuildBorderItems runs here. sortOrder is passed by value, S+19, so numbering inside
            // the builder cannot change this method's counter.
            var borderItems = from it in BuildBorderItems(topBorderColorComponent, leftBorderColorComponent, rightBorderColorComponent, bottomBorderColorComponent, tableBorderColorComponent,
                                        tableBorderStyleComponent,
                                        tableBorderWidthComponent, handlerLocation, stylingGroupName, sortOrder, allColumnHeadersSelected, allRowHeadersSelected, anyCellSelected, profile)
                              select it;
            // Because the border part is lazy, each enumeration of Items runs BuildBorderItems
            // again. That builds a new BorderOptionHelper and new border item instances each time.
            // The text, alignment and margin items are the same objects on every pass.
            Items = textItems.Concat(alignLocationItems).Concat(borderItems).Concat(new[] { marginItem });
        }

        /// <summary>
        /// Iterator that builds cell and table border items through BorderOptionHelper and numbers
        /// every node of the tree. In the new UI it yields the items one by one; otherwise it wraps
        /// them in a single Borders drop-down. Its body runs only when the returned sequence is
        /// enumerated.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> BuildBorderItems(Enum topBorderColorComponent,
            Enum leftBorderColorComponent, Enum rightBorderColorComponent, Enum bottomBorderColorComponent,
            Enum tableBorderColorComponent, Enum tableBorderStyleComponent, Enum tableBorderWidthComponent,
            EventHandlerLocation handlerLocation,
            string group, int sortOrder, bool allColumnHeadersSelected, bool allRowHeadersSelected,
            bool anyCellSelected, IOrganizationScopedProfile profile)
        {
            // The helper gets the same current-formatting dictionary and theme manager the other
            // controls use, so border controls reflect the same snapshot and theme.
            BorderOptionHelper baseItem = new BorderOptionHelper(_currentFormatting, _resourceThemeManager, topBorderColorComponent, leftBorderColorComponent, rightBorderColorComponent, bottomBorderColorComponent, tableBorderColorComponent, tableBorderStyleComponent, tableBorderWidthComponent, profile);
            // ToList materialises the items, so the tree edits below change the same instances
            // that are later yielded.
            IEnumerable<PelvazoOptionItemBase> tableBorderItems = baseItem.BuildTableItems().ToList();
            // The header selection flags reach only the cell border items; the table border items
            // are built without them.
            var cellBorderItems = baseItem.BuildCellItems(allColumnHeadersSelected, allRowHeadersSelected).ToList();
            // Walks every node, children included, in preorder. The &= keeps an item that the
            // helper already disabled disabled, and disables the whole cell-border tree when no
            // cell is selected. Table border items are not touched, so their enabled state is
            // whatever the helper gave them.
            cellBorderItems.TreePreorder<PelvazoOptionItemBase>(i => i.Items).ForEach(item => item.Enabled &= anyCellSelected);
            // Cell border items come before table border items, and the numbering below follows
            // this order.
            var borderItems = cellBorderItems.Concat(tableBorderItems).ToList();
            // Preorder numbering gives a parent a lower SortOrder than its children. For example,
            // a cell item with two children, starting at 119, gets 119 and its children 120 and
            // 121. Every node also becomes very small and is handled at the caller's location.
            borderItems.TreePreorder(i => i.Items).ForEach(item =>
            {
                item.Size = OptionItemSize.VerySmall;
                item.HandledOn = handlerLocation;
                item.SortOrder = sortOrder++;
            });
            // In the new UI the border items are yielded flat and this code sets no Group on them.
            // The group argument is used only for the drop-down in the other branch.
            if (profile.IsUsingNewUI())
            {
                foreach (PelvazoOptionItemBase item in borderItems)
                {
                    yield return item;
                }
            }
            else
            {
                // Older UI: all border items sit inside one drop-down. Its SortOrder is read after
                // the numbering loop, so it is the start value plus the node count. With a start
                // of 119 and 12 nodes, that is 131. KeepOpenOnItemSelected lets several border
                // options be picked without the menu closing.
                RibbonItem borders = new DropDown(EventHandlerLocation.None)
                {
                    Name = typeof(Borders),
                    Text = UserControlText.Label_Borders,
                    IconClass = "i-controls-usercontrols-images-formattingborders",
                    Group = group,
                    SortOrder = sortOrder,
                    KeepOpenOnItemSelected = true,
                    Accelerator = "b"
                };
                // The children keep the SortOrder, size and handler set above; the drop-down
                // itself uses EventHandlerLocation.None.
                borders.Items.AddRange(borderItems);
                yield return borders;
            }
        }

        /// <summary>
        /// Builds the font face combo. Its value is the current font family, or the theme's normal
        /// font face when the current map gives null. Its entries come from the font provider's
        /// list.
        /// </summary>
        private ComboBox CreateFontFaceCombo(IOrganizationScopedProfile profile)
        {
            // Width is 0 in the new UI and 15 otherwise. The ?? falls back to the theme's
            // NormalFontFace only when GetOrDefault returns null, so a non-null empty string is
            // kept as the value.
            var fontFaceCombo = new ComboBox(EventHandlerLocation.None)
            {
                Name = typeof(FontFace),
                ToolTip = UserControlText.ToolTip_FontFace,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_FontFace, UserControlText.ToolTip_FontFace_Content, "T_Table_Font"),
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Width = (profile.IsUsingNewUI() ? 0 : 15),
                Value = (_currentFormatting.GetOrDefault(StyleProperty.FontFamily) ?? _resourceThemeManager.EvaluateComponentValue(BC.NormalFontFace.ComponentReference())),
                Accelerator = "f f",
                PanelRow = FontRow,
                PanelRowFlex = 3,
            };

            // One counter drives both IdSuffix and SortOrder, so the entries keep the provider's
            // order. The third font name gets IdSuffix "2" and SortOrder 2.
            int i = 0;
            foreach (string name in _fontProvider.AvailableFontNames)
            {
                // Each font entry is handled on the client, while the combo itself uses
                // EventHandlerLocation.None. A duplicate name in the provider list becomes a
                // second entry with its own suffix.
                fontFaceCombo.Items.Add(new PelvazoOptionItem(EventHandlerLocation.Client)
                {
                    Name = typeof(FontFace),
                    IdSuffix = i.ToPlainString(),
                    Value = name,
                    Text = name,
                    SortOrder = i,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                });
                i++;
            }

            return fontFaceCombo;
        }

        /// <summary>
        /// Builds a font size spin edit for 1 to 72 in steps of 1. It starts at the numeric part of
        /// the current FontSize value.
        /// </summary>
        private SpinEdit CreateFontSizeSpinEdit()
        {
            // The stored size is parsed as a System.Web Unit with the invariant culture, and only
            // its number is kept. "11pt" and "11px" both become 11f, because the unit part is
            // dropped. A missing FontSize key makes the indexer throw.
            var fontSizeSpin = new SpinEdit(EventHandlerLocation.None)
            {
                Name = typeof(FontSize),
                ToolTip = UserControlText.ToolTip_FontSize,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_FontSize, UserControlText.ToolTip_FontSize_Content, "T_Table_Font"),
                Minimum = 1f,//1pt
                Maximum = 72f,//72pt
                Increment = 1f,
                NumericValue = (float)new Range(_currentFormatting[StyleProperty.FontSize], System.Globalization.CultureInfo.InvariantCulture).Value,
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Accelerator = "f s",
                PanelRow = FontRow,
                PanelRowFlex = 1,
            };

            return fontSizeSpin;
        }

        /// <summary>
        /// Builds a bold toggle that is checked only when the current font weight is exactly
        /// "bold". A numeric weight such as "700" leaves it unchecked.
        /// </summary>
        private RibbonItem CreateBoldOption()
        {
            // The theme's DarkText colour is evaluated now and baked into the icon URL, so this
            // icon does not follow the current font colour.
            string color = _resourceThemeManager.EvaluateComponentValue(BC.DarkText.ComponentReference());
            // Value "bold" is what the toggle carries. Checked compares the stored weight with
            // that same string.
            var boldOption = new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(Bold),
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingBold.xaml", new UrlParameter("Size", "16"), new UrlParameter("Color", color)),
                ToolTip = UserControlText.Tooltip_Bold,
                RichTooltip = new RichTooltip(UserControlText.Tooltip_Bold, UserControlText.Tooltip_Bold_Content, "T_Table_Font"),
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Checked = _currentFormatting.GetOrDefault(StyleProperty.FontWeight) == "bold",
                Value = "bold",
                Accelerator = "f b",
                Shortcuts = { "ctrl+b" },
                IconName = IconNames.Bold,
                PanelRow = TextDecorationRow,
                PanelRowGroup = TextDecorationGroup,
            };
            return boldOption;
        }

        /// <summary>
        /// Builds an italic toggle that is checked only when the current font style equals "italic"
        /// exactly. A value such as "oblique" leaves it unchecked.
        /// </summary>
        private RibbonItem CreateItalicOption()
        {
            // Same fixed DarkText icon colour as the bold button.
            string color = _resourceThemeManager.EvaluateComponentValue(BC.DarkText.ComponentReference());
            var italicOption = new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(Italic),
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingItalic.xaml", new UrlParameter("Size", "16"), new UrlParameter("Color", color)),
                ToolTip = UserControlText.Tooltip_Italic,
                RichTooltip = new RichTooltip(UserControlText.Tooltip_Italic, UserControlText.Tooltip_Italic_Content, "T_Table_Font"),
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Checked = _currentFormatting.GetOrDefault(StyleProperty.FontStyle) == "italic",
                Value = "italic",
                Accelerator = "f i",
                Shortcuts = { "ctrl+i" },
                IconName = IconNames.Italic,
                PanelRow = TextDecorationRow,
                PanelRowGroup = TextDecorationGroup,
            };
            return italicOption;
        }

        /// <summary>
        /// Builds the underline toggle. It and the line-through and overline toggles all read the
        /// single TextDecoration value.
        /// </summary>
        private RibbonItem CreateUnderlineOption()
        {
            // Checked needs the whole decoration string to equal "underline". A combined value
            // such as "underline line-through" checks none of the three decoration toggles.
            return new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(Underline),
                ImageUrl = GetTextDecorationImageUrl(TextDecoration.Underline),
                ToolTip = TextDecoration.Underline.GetLocalized(),
                RichTooltip = new RichTooltip(TextDecoration.Underline.GetLocalized(), UserControlText.Tooltip_Underline_Content, "T_Table_Font"),
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Checked = _currentFormatting.GetOrDefault(StyleProperty.TextDecoration) == "underline",
                Value = "underline",
                Accelerator = "f u",
                Shortcuts = { "ctrl+u" },
                IconName = IconNames.Underline,
                PanelRow = TextDecorationRow,
                PanelRowGroup = TextDecorationGroup,
            };
        }

        /// <summary>
        /// Builds the line-through toggle, checked only when TextDecoration is exactly
        /// "line-through"; unlike underline it has no shortcut.
        /// </summary>
        private RibbonItem CreateLineThroughOption()
        {
            return new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(LineThrough),
                ImageUrl = GetTextDecorationImageUrl(TextDecoration.LineThrough),
                ToolTip = TextDecoration.LineThrough.GetLocalized(),
                RichTooltip = new RichTooltip(TextDecoration.LineThrough.GetLocalized(), UserControlText.Tooltip_Strikethrough_Content, "T_Table_Font"),
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Checked = _currentFormatting.GetOrDefault(StyleProperty.TextDecoration) == "line-through",
                Value = "line-through",
                Accelerator = "f t",
                IconName = IconNames.Strikethrough,
                PanelRow = TextDecorationRow,
                PanelRowGroup = TextDecorationGroup,
            };
        }

        /// <summary>
        /// Builds the overline toggle, checked only when TextDecoration is exactly "overline". Its
        /// rich tooltip title comes from ThemeText, while its plain tooltip comes from the enum's
        /// localised name.
        /// </summary>
        private RibbonItem CreateOverLineOption()
        {
            return new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(OverLine),
                ImageUrl = GetTextDecorationImageUrl(TextDecoration.OverLine),
                ToolTip = TextDecoration.OverLine.GetLocalized(),
                RichTooltip = new RichTooltip(ThemeText.TextDecoration_Overline, UserControlText.Tooltip_Overline_Content, "T_Table_Font"),
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Checked = _currentFormatting.GetOrDefault(StyleProperty.TextDecoration) == "overline",
                Value = "overline",
                Accelerator = "f o",
                IconName = IconNames.Overline,
                PanelRow = TextDecorationRow,
                PanelRowGroup = TextDecorationGroup,
            };
        }

        /// <summary>
        /// Returns the 16-pixel icon URL for a decoration, drawn in the theme's DarkText colour.
        /// The colour is evaluated before the switch, so even the default branch pays for that
        /// call.
        /// </summary>
        private string GetTextDecorationImageUrl(TextDecoration decoration)
        {
            string color = _resourceThemeManager.EvaluateComponentValue(BC.DarkText.ComponentReference());
            switch (decoration)
            {
                case TextDecoration.LineThrough:
                    return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingStrikethrough.xaml", new UrlParameter("Size", "16"), new UrlParameter("Color", color));
                case TextDecoration.Underline:
                    return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingUnderline.xaml", new UrlParameter("Size", "16"), new UrlParameter("Color", color));
                case TextDecoration.OverLine:
                    return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingOverline.xaml", new UrlParameter("Size", "16"), new UrlParameter("Color", color));
                // Any decoration other than the three handled cases gives an empty URL, not an
                // exception.
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Background colour button on the bottom row with accelerator "h". Its current value comes
        /// from the BackgroundColor style, or the given theme component when that style is empty.
        /// </summary>
        private ColorButton CreateBackgroundColorButton(Enum backgroundColorComponent)
        {
            return CreateColorButton(typeof(BackgroundColor), StyleProperty.BackgroundColor, backgroundColorComponent, "GarmeFen.Portal.Controls.UserControls.Images.FormattingFillColor.xaml", UserControlText.Tooltip_BackgroundColor,
                                     UserControlText.Tooltip_BackgroundColor_Content, RibbonItemRow.Bottom, IconNames.BackgroundColor, "h");
        }

        /// <summary>
        /// Font colour button, reading the ForeColor style or falling back to the font colour theme
        /// component. Its accelerator is the two-step "f c".
        /// </summary>
        private ColorButton CreateFontColorButton(Enum fontColorComponent)
        {
            return CreateColorButton(typeof(FontColor), StyleProperty.ForeColor, fontColorComponent, "GarmeFen.Portal.Controls.UserControls.Images.FormattingFontColor.xaml", UserControlText.Tooltip_FontColor,
                                     UserControlText.Tooltip_FontColor_Content, RibbonItemRow.Bottom, IconNames.ForegroundColor, "f c");
        }

        /// <summary>
        /// Builds the clear formatting button. It has no checked state and no row group; it only
        /// joins the coloring row. The constructor decides its enabled state and tooltip.
        /// </summary>
        private RibbonItem CreateClearFormattingOption()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(ClearFormatting),
                ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingClear_svg,
                ToolTip = UserControlText.Tooltip_ClearFormatting,
                RichTooltip = new RichTooltip(UserControlText.Tooltip_ClearFormatting, UserControlText.Tooltip_ClearFormatting_Content, "T_Table_Clear"),
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Accelerator = "z",
                IconName = IconNames.ClearFormat,
                PanelRow = ColoringRow,
            };
        }

        /// <summary>
        /// Builds a colour button shared by the font and background variants. The button starts
        /// from the stored colour when there is one, and from the theme component otherwise.
        /// </summary>
        private ColorButton CreateColorButton(Type name, StyleProperty styleProperty, Enum themeComponent, string iconResourceName, string tooltip, string richTooltipContent, RibbonItemRow ribbonRow, string iconName, string accelerator = null)
        {
            // A null or empty stored value selects the constructor that takes the theme component.
            // Any other string is passed on as an explicit colour; for example "#ff0000" uses the
            // second constructor and themeComponent is not used.
            var button = String.IsNullOrEmpty(_currentFormatting.Get(styleProperty))
                             ? new ColorButton(EventHandlerLocation.None, _resourceThemeManager, themeComponent)
                             : new ColorButton(EventHandlerLocation.None, _resourceThemeManager, _currentFormatting[styleProperty]);

            button.Name = name;
            // The icon URL carries ColorButton.VariableColorParameter instead of a fixed Color
            // parameter. Bold, italic and the decoration icons, by contrast, bake in DarkText.
            button.ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(iconResourceName, new UrlParameter("Size", "16"), ColorButton.VariableColorParameter);

            button.ToolTip = tooltip;
            button.RichTooltip = new RichTooltip(tooltip, richTooltipContent, "T_Table_Color");
            button.Size = OptionItemSize.Small;
            button.Row = ribbonRow;
            button.IconName = iconName;
            // Left null when the caller does not pass an accelerator, since that parameter
            // defaults to null.
            button.Accelerator = accelerator;
            button.PanelRow = ColoringRow;
            button.PanelRowGroup = ColoringRowGroup;
            return button;
        }

        /// <summary>
        /// Thin wrapper over the MinimumBorderWidth extension for a border style; internal for use
        /// elsewhere in the assembly.
        /// </summary>
        internal static int GetMinimumWidth(BorderStyle style)
        {
            return style.MinimumBorderWidth();
        }

        /// <summary>
        /// Turns a border style into its lowercase name with the invariant culture. A member named
        /// Dashed would give "dashed", and the result does not depend on the server's culture.
        /// </summary>
        internal static string GetBorderStyle(BorderStyle style)
        {
            return style.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Static, so it reads the dictionary passed in rather than the field; the constructor
        /// passes the same instance. The margin is a whole number from 0 to 100, taken from the
        /// numeric part of the stored Margin value.
        /// </summary>
        private static SpinEdit CreateMarginSpinEdit(Dictionary<StyleProperty, string> currentFormatting, IOrganizationScopedProfile profile)
        {
            // The label text is null in the new UI and "Margins" text otherwise. A stored "4px"
            // starts the spin at 4f, and a missing Margin key makes the indexer throw.
            return new SpinEdit(EventHandlerLocation.None)
            {
                Name = typeof(Margin),
                Text = profile.IsUsingNewUI() ? null : UserControlText.Label_Margins,
                ToolTip = UserControlText.ToolTip_MarginSize,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_MarginSize_Title, UserControlText.ToolTip_MarginSize, "T_Table_InternalMargins"),
                Minimum = 0f,//0px
                Maximum = 100f,//100px
                Increment = 1f,
                IntegerOnly = true,
                NumericValue = (float)new Range(currentFormatting[StyleProperty.Margin], System.Globalization.CultureInfo.InvariantCulture).Value,
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Accelerator = "m",
                Width = "5em",
                IconName = IconNames.Margin,
                PanelRow = CellLayoutRow,
            };
        }

        /// <summary>
        /// Builds the left-align toggle, checked only when Alignment is exactly "left". Its row
        /// group is replaced by the constructor.
        /// </summary>
        private RibbonItem CreateLeftAlignOption(Dictionary<StyleProperty, string> currentFormatting)
        {
            return new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(LeftAlign),
                ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingHorizLeft_svg,
                ToolTip = UserControlText.ToolTip_LeftAlign,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_LeftAlign, UserControlText.ToolTip_LeftAlign_Content, "T_Table_TextAlign"),
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Checked = currentFormatting.GetOrDefault(StyleProperty.Alignment) == "left",
                Value = "left",
                Accelerator = "a l",
                IconName = IconNames.AlignLeft,
                PanelRow = CellLayoutRow,
                PanelRowGroup = TextAlignmentRowGroup,
            };
        }

        /// <summary>
        /// Builds the centre toggle, checked only when Alignment equals "center". It shares the
        /// TextAlignment row group, which the constructor later replaces.
        /// </summary>
        private RibbonItem CreateCenterOption(Dictionary<StyleProperty, string> currentFormatting)
        {
            return new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(CenterAlign),
                ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingHorizCenter_svg,
                ToolTip = UserControlText.ToolTip_Center,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_Center, UserControlText.ToolTip_Center_Content, "T_Table_TextAlign"),
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Checked = currentFormatting.GetOrDefault(StyleProperty.Alignment) == "center",
                Value = "center",
                Accelerator = "a c",
                IconName = IconNames.AlignCenter,
                PanelRow = CellLayoutRow,
                PanelRowGroup = TextAlignmentRowGroup,
            };
        }

        /// <summary>
        /// Builds the right-align toggle, checked only when Alignment is exactly "right". Of the
        /// three, at most one can be checked, because they compare one value.
        /// </summary>
        private RibbonItem CreateRightAlignOption(Dictionary<StyleProperty, string> currentFormatting)
        {
            return new ToggleRibbonButton(EventHandlerLocation.None)
            {
                Name = typeof(RightAlign),
                ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingHorizRight_svg,
                ToolTip = UserControlText.ToolTip_RightAlign,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_RightAlign, UserControlText.ToolTip_RightAlign_Content, "T_Table_TextAlign"),
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Checked = currentFormatting.GetOrDefault(StyleProperty.Alignment) == "right",
                Value = "right",
                Accelerator = "a r",
                IconName = IconNames.AlignRight,
                PanelRow = CellLayoutRow,
                PanelRowGroup = TextAlignmentRowGroup,
            };
        }
    }
}
