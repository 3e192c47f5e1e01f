/*
 * Builds the ribbon controls for editing cell borders and the table outline: style drop-downs,
 * width drop-downs and color pickers. Cell controls take their selected values from the
 * current-formatting dictionary, while table controls read theirs from the theme manager through
 * the stored component keys. The two public builders pick a layout from the profile. The new UI
 * yields flat items tagged with the Borders group and a panel row, and the old UI nests the same
 * items under parent entries with images. Each cell or table width and color control is disabled
 * when its matching style value is "none".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.RibbonHelpers
{
    /// <summary>
    /// Holds no state beyond what the constructor receives, so one instance can serve both
    /// BuildCellItems and BuildTableItems for the same selection.
    /// </summary>
    public class BorderOptionHelper
    {
        /// <summary>
        /// Current cell style values keyed by style property. Border style values are compared in
        /// lowercase, so a stored "dashed" checks the Dashed option but "Dashed" would check none.
        /// </summary>
        Dictionary<StyleProperty, string> currentFormatting;
        /// <summary>
        /// Supplies table-level values: its indexer, called with one of the component keys below,
        /// returns the stored style, width or color string.
        /// </summary>
        IThemeManager resourceThemeManager;
        /// <summary>
        /// The four edge components are passed to color controls as the fallback when the matching
        /// cell color is empty; the three table components are looked up through the theme manager.
        /// </summary>
        Enum topBorderColorComponent;
        Enum leftBorderColorComponent;
        Enum rightBorderColorComponent;
        Enum bottomBorderColorComponent;
        Enum tableBorderColorComponent;
        Enum tableBorderStyleComponent;
        Enum tableBorderWidthComponent;
        /// <summary>
        /// Its IsUsingNewUI result decides, at several points, between the flat layout and the
        /// nested old layout, and whether controls get text labels.
        /// </summary>
        IOrganizationScopedProfile profile;

        public BorderOptionHelper(
            Dictionary<StyleProperty, string> currentFormatting,
            IThemeManager resourceThemeManager,
            Enum topBorderColorComponent,
            Enum leftBorderColorComponent,
            Enum rightBorderColorComponent,
            Enum bottomBorderColorComponent,
            Enum tableBorderColorComponent,
            Enum tableBorderStyleComponent,
            Enum tableBorderWidthComponent,
            IOrganizationScopedProfile profile
        ) {
            this.currentFormatting = currentFormatting;
            this.resourceThemeManager = resourceThemeManager;
            this.topBorderColorComponent = topBorderColorComponent;
            this.leftBorderColorComponent = leftBorderColorComponent;
            this.rightBorderColorComponent = rightBorderColorComponent;
            this.bottomBorderColorComponent = bottomBorderColorComponent;
            this.tableBorderColorComponent = tableBorderColorComponent;
            this.tableBorderStyleComponent = tableBorderStyleComponent;
            this.tableBorderWidthComponent = tableBorderWidthComponent;
            this.profile = profile;
        }

        #region Values
        #region Images
        /// <summary>
        /// These images are only used on the parent items built for the old UI layout.
        /// </summary>
        static ContentPath VerticalBorderImage { 
			get {
				return PortalContent.Controls_UserControls_Images_FormattingBorderVertical_svg;
			} 
		}

        static ContentPath HorizontalBorderImage { 
			get {
				return PortalContent.Controls_UserControls_Images_FormattingBorderHorizontal_svg;
			} 
		}


        static ContentPath TableBorderImage { 
			get {
				return PortalContent.Controls_UserControls_Images_FormattingBorderTable_svg;
			} 
		}

        #endregion
        #endregion

        #region Menu item construction
    

        /// <summary>
        /// An iterator, so nothing is created until the result is enumerated, and each enumeration
        /// builds fresh ribbon items. The flags only affect the top and left style drop-downs,
        /// which exist only in the new UI with the switch on.
        /// </summary>
        public IEnumerable<RibbonItem> BuildCellItems(bool allColumnHeadersSelected, bool allRowHeadersSelected)
        {
            // Each edge gets style, width and color in that order, and this order becomes the
            // order within the panel row or the old-UI submenu.
            var rightBorderItems = new[] {
                CreateRightBorderStyleOption(true),
                CreateRightBorderWidthOption(),
                CreateRightBorderColorMenuItem()
            };

            var bottomBorderItems = new[] {
                CreateBottomBorderStyleOption(true),
                CreateBottomBorderWidthOption(),
                CreateBottomBorderColorMenuItem()
            };

            // In the new UI the top and left rows come first, then right, then bottom, each item
            // carrying its own panel row name so the client can group them.
            if (profile.IsUsingNewUI())
            {
                // Without this switch the new UI offers only right and bottom cell borders, as the
                // old UI does.
                if(PortalSwitch.PivotTableTopAndLeftBorders.Enabled) {
                    foreach(var item in CreateTopAndLeftBorderOptions(allColumnHeadersSelected, allRowHeadersSelected))
                    {
                        yield return item;
                    }
                }
                foreach (var item in rightBorderItems)
                {
                    item.Group = UserControlText.Label_Borders;
                    item.PanelRow = "RightBorders";
                    yield return item;
                }

                foreach (var item in bottomBorderItems)
                {
                    item.Group = UserControlText.Label_Borders;
                    item.PanelRow = "BottomBorders";
                    yield return item;
                }
            }
            else
            {
                // The old UI groups right-edge items under a vertical-borders parent and
                // bottom-edge items under a horizontal-borders parent, and no top or left items
                // are produced.
                var verticalBorders = new RibbonItem(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.Formatting.VerticalBorders),
                    Text = UserControlText.Label_VerticalCellBorders,
                    ImageContentPath = VerticalBorderImage
                };
                verticalBorders.Items.AddRange(rightBorderItems);
                yield return verticalBorders;

                var horizontalBorders = new RibbonItem(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.Formatting.BottomBorders),
                    Text = UserControlText.Label_HorizontalCellBorders,
                    ImageContentPath = HorizontalBorderImage
                };
                horizontalBorders.Items.AddRange(bottomBorderItems);
                yield return horizontalBorders;
            }
        }


        /// <summary>
        /// Only reached from the new-UI branch of BuildCellItems, which is why the top and left
        /// color items are always color buttons and never old-style menus.
        /// </summary>
        IEnumerable<RibbonItem> CreateTopAndLeftBorderOptions(bool allColumnHeadersSelected, bool allRowHeadersSelected)
        {

            // The top style is disabled when every column header is selected, and the left style
            // when every row header is selected. The width and color controls stay governed only
            // by their style value.
            var topBorderItems = new[] {
                CreateTopBorderStyleOption(!allColumnHeadersSelected),
                CreateTopBorderWidthOption(),
                CreateTopBorderColorMenuItem()
            };
            var leftBorderItems = new[] {
                CreateLeftBorderStyleOption(!allRowHeadersSelected),
                CreateLeftBorderWidthOption(),
                CreateLeftBorderColorMenuItem()
            };
            foreach (var item in topBorderItems)
            {
                item.Group = UserControlText.Label_Borders;
                item.PanelRow = "TopBorders";
                yield return item;
            }

            foreach (var item in leftBorderItems)
            {
                item.Group = UserControlText.Label_Borders;
                item.PanelRow = "LeftBorders";
                yield return item;
            }
        }
    
        /// <summary>
        /// Same layout split as BuildCellItems, but for the table outline, whose values all come
        /// from the theme manager rather than cell formatting.
        /// </summary>
        public IEnumerable<RibbonItem> BuildTableItems()
        {

            var tableBorderItems = new[] {
                CreateTableBorderStyleOption(true),
                CreateTableBorderWidthOption(),
                CreateTableBorderColorMenuItem()
            };

            // The new UI yields the three table items flat in a TableBorders panel row; the old UI
            // wraps them under one parent with the table image.
            if (profile.IsUsingNewUI())
            {
                foreach (var item in tableBorderItems)
                {
                    item.Group = UserControlText.Label_Borders;
                    item.PanelRow = "TableBorders";
                    yield return item;
                }
            }
            else
            {
                var tableBorders = new RibbonItem(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.Formatting.TableBorders),
                    Text = UserControlText.Label_TableBorder,
                    ImageContentPath = TableBorderImage
                };
                tableBorders.Items.AddRange(tableBorderItems);
                yield return tableBorders;
            }
        }


        #region Table and cell border style
        RibbonItem CreateTopBorderStyleOption(bool enabled)
        {
            // When the cell has no top style stored, "solid" is used, so the Solid option appears
            // checked.
            var selectedValue = currentFormatting.GetOrDefault(StyleProperty.BorderTopStyle) ?? (BorderStyle.Solid.ToString().ToLowerInvariant());
            return CreateBorderStyleOption(typeof(OptionItemTypes.Formatting.TopBorderStyle), selectedValue, IconNames.BorderTop, enabled);
        }

        RibbonItem CreateLeftBorderStyleOption(bool enabled  )
        {
            var selectedValue = currentFormatting.GetOrDefault(StyleProperty.BorderLeftStyle) ?? (BorderStyle.Solid.ToString().ToLowerInvariant());
            return CreateBorderStyleOption(typeof(OptionItemTypes.Formatting.LeftBorderStyle), selectedValue, IconNames.BorderLeft, enabled);
        }

        RibbonItem CreateRightBorderStyleOption(bool enabled)
        {
            var selectedValue = currentFormatting.GetOrDefault(StyleProperty.BorderRightStyle) ?? (BorderStyle.Solid.ToString().ToLowerInvariant());
            return CreateBorderStyleOption(typeof(OptionItemTypes.Formatting.RightBorderStyle), selectedValue, IconNames.BorderRight, enabled);
        }

        RibbonItem CreateBottomBorderStyleOption(bool enabled)
        {
            var selectedValue = currentFormatting.GetOrDefault(StyleProperty.BorderBottomStyle) ?? (BorderStyle.Solid.ToString().ToLowerInvariant());
            return CreateBorderStyleOption(typeof(OptionItemTypes.Formatting.BottomBorderStyle), selectedValue, IconNames.BorderBottom, enabled);
        }

        RibbonItem CreateTableBorderStyleOption(bool enabled)
        {
            // Table style comes from the theme rather than cell formatting and has no default
            // here, so whatever string the theme returns is matched as is.
            var selectedValue = resourceThemeManager[tableBorderStyleComponent];
            return CreateBorderStyleOption(typeof(OptionItemTypes.Formatting.TableBorderStyle), selectedValue, IconNames.BorderOuter, enabled);
        }

        /// <summary>
        /// Returns a single-select drop-down holding one button per BorderStyle value, each
        /// previewing its look through BorderButton.
        /// </summary>
        RibbonItem CreateBorderStyleOption( Type name, string selectedValue, string iconName, bool enabled  )
        {
            // In the new UI the text comes from LabelBorderStyleOptions, which is null for most
            // edges; the old UI always shows the generic style label.
            var item = new DropDown(EventHandlerLocation.None)
            {
                Name = name,
                Text = profile.IsUsingNewUI() ? LabelBorderStyleOptions(name) : UserControlText.Label_Style,
                SingleSelect = true,
                RichTooltip = RichTooltipBorderStyleOptions(name),
                IconName = iconName,
                Enabled = enabled,
                Width = 9
            };

            // Sort order follows the order Enum.GetValues returns, starting at 0, so the first
            // listed style gets 0, the next 1, and so on.
            var sortOrder = 0;
            foreach (BorderStyle style in Enum.GetValues(typeof(BorderStyle)))
            {
                var opt = BorderButton(style);
                opt.Name = name;
                opt.Text = style.GetLocalized();
                // IdSuffix keeps the enum name's casing while Value is lowercased; for example
                // Dashed gives suffix "Dashed" and value "dashed".
                opt.IdSuffix = style.ToString();
                opt.Value = style.ToString().ToLowerInvariant();
                opt.ToolTip = style.GetLocalized();
                opt.SortOrder = sortOrder++;
                opt.Enabled = true;
                // Only the option whose lowercase name equals selectedValue is checked; if nothing
                // matches, the drop-down shows no checked style.
                opt.Checked = style.ToString().ToLowerInvariant() == selectedValue;

                item.Items.Add(opt);
            }

            return item;
        }
    
        /// <summary>
        /// Gives a visible label only with the top-and-left switch on, and then only for the table
        /// and top style drop-downs. The top label names cell borders generally, as top is the
        /// first cell row in the new layout.
        /// </summary>
        static string LabelBorderStyleOptions(Type name) {
            if(!PortalSwitch.PivotTableTopAndLeftBorders.Enabled)
            {
                return null;
            }
            if(name == typeof(OptionItemTypes.Formatting.TableBorderStyle)) {
                return UserControlText.Label_TableBorder;
            }
            if(name == typeof(OptionItemTypes.Formatting.TopBorderStyle)) {
                return UserControlText.Label_CellBorder;
            }
            // Left, right and bottom style drop-downs get no text, leaving them identified by icon
            // and tooltip.
            return null;
            
        }

        /// <summary>
        /// Each style drop-down gets its own title and content, but all share the same help key; an
        /// unknown type gets no tooltip.
        /// </summary>
        static RichTooltip RichTooltipBorderStyleOptions(Type name)
        {
            if (name == typeof(OptionItemTypes.Formatting.TableBorderStyle))
            {
                return new RichTooltip(UserControlText.ToolTip_TableBorderStyle_Title, UserControlText.ToolTip_TableBorderStyle_Content, "T_Table_BorderStyle");
            }
            if (name == typeof(OptionItemTypes.Formatting.TopBorderStyle))
            {
                return new RichTooltip(UserControlText.ToolTip_TopBorderStyle_Title, UserControlText.ToolTip_TopBorderStyle_Content, "T_Table_BorderStyle");
            }
            if (name == typeof(OptionItemTypes.Formatting.LeftBorderStyle))
            {
                return new RichTooltip(UserControlText.ToolTip_LeftBorderStyle_Title, UserControlText.ToolTip_LeftBorderStyle_Content, "T_Table_BorderStyle");
            }
            if (name == typeof(OptionItemTypes.Formatting.RightBorderStyle))
            {
                return new RichTooltip(UserControlText.ToolTip_RightBorderStyle_Title, UserControlText.ToolTip_RightBorderStyle_Content, "T_Table_BorderStyle");
            }
            if (name == typeof(OptionItemTypes.Formatting.BottomBorderStyle))
            {
                return new RichTooltip(UserControlText.ToolTip_BottomBorderStyle_Title, UserControlText.ToolTip_BottomBorderStyle_Content, "T_Table_BorderStyle");
            }
            return null;
        }

        /// <summary>
        /// The button's width and style come from RibbonFormattingHelper, so each option previews
        /// the border it stands for.
        /// </summary>
        static BorderRibbonButton BorderButton(BorderStyle style)
        {
            return new BorderRibbonButton(EventHandlerLocation.Client)
            {
                BorderWidth = RibbonFormattingHelper.GetMinimumWidth(style),
                BorderStyle = RibbonFormattingHelper.GetBorderStyle(style)
            };
        }
        #endregion

        #region Border colors
        /// <summary>
        /// Top and left always get a color button, since they are only built for the new UI.
        /// </summary>
        RibbonItem CreateTopBorderColorMenuItem()
        {
            return CreateCellBorderColorButton(typeof(OptionItemTypes.Formatting.TopBorderColor), StyleProperty.BorderTopColor, topBorderColorComponent, StyleProperty.BorderTopStyle);
        }

        RibbonItem CreateLeftBorderColorMenuItem()
        {
            return CreateCellBorderColorButton(typeof(OptionItemTypes.Formatting.LeftBorderColor), StyleProperty.BorderLeftColor, leftBorderColorComponent, StyleProperty.BorderLeftStyle);
        }

        RibbonItem CreateRightBorderColorMenuItem()
        {
            // The new UI uses a color button like top and left; the old UI wraps a color selector
            // in a Color submenu.
            if (profile.IsUsingNewUI())
            {
                return CreateCellBorderColorButton(typeof(OptionItemTypes.Formatting.RightBorderColor), StyleProperty.BorderRightColor, rightBorderColorComponent, StyleProperty.BorderRightStyle);
            }
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Formatting.RightBorderColorMenuItem),
                Text = UserControlText.Label_Color,
                Items = { CreateRightBorderColorSelector() }
            };
        }

        RibbonItem CreateBottomBorderColorMenuItem()
        {
            if (profile.IsUsingNewUI())
            {
                return CreateCellBorderColorButton(typeof(OptionItemTypes.Formatting.BottomBorderColor), StyleProperty.BorderBottomColor, bottomBorderColorComponent, StyleProperty.BorderBottomStyle);
            }
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Formatting.BottomBorderColorMenuItem),
                Text = UserControlText.Label_Color,
                Items = { CreateBottomBorderColorSelector() }
            };
        }

        /// <summary>
        /// The table color is enabled in the new UI only when the theme's table style is not
        /// "none"; the old-UI menu item sets no enabled state.
        /// </summary>
        RibbonItem CreateTableBorderColorMenuItem()
        {
            if (profile.IsUsingNewUI())
            {
                var tableBorderStyle = resourceThemeManager[tableBorderStyleComponent];
                // The comparison is exact and case-sensitive, so only the lowercase string "none"
                // disables the button.
                bool enabled = tableBorderStyle != "none";

                return new ColorButton(EventHandlerLocation.Client, resourceThemeManager,resourceThemeManager[tableBorderColorComponent]) {
                    Name = typeof(OptionItemTypes.Formatting.TableBorderColor),
                    Enabled = enabled,
                    IconName = IconNames.BorderColor,
                    RichTooltip = RichTooltipBorderColorOptions(typeof(OptionItemTypes.Formatting.TableBorderColor))
                };
            }
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Formatting.TableBorderColorMenuItem),
                Text = UserControlText.Label_Color,
                RichTooltip = RichTooltipBorderColorOptions(typeof(OptionItemTypes.Formatting.TableBorderColor)),
                Items = { CreateTableBorderColorSelector() }
            };
        }

        MenuColorSelector CreateRightBorderColorSelector()
        {
            return CreateColorSelector(typeof(OptionItemTypes.Formatting.RightBorderColor), StyleProperty.BorderRightColor, rightBorderColorComponent);
        }

        MenuColorSelector CreateBottomBorderColorSelector()
        {
            return CreateColorSelector(typeof(OptionItemTypes.Formatting.BottomBorderColor), StyleProperty.BorderBottomColor, bottomBorderColorComponent);
        }

        /// <summary>
        /// Shared by all four cell edges in the new UI, so enabling and fallback rules stay the
        /// same for every edge.
        /// </summary>
        ColorButton CreateCellBorderColorButton(Type name, StyleProperty styleProperty, Enum themeComponent, StyleProperty borderStyle)
        {
            // An explicit cell color wins. When the property is missing or empty, the button is
            // seeded with the theme component instead, so it can show the theme's color.
            var button = currentFormatting.Get(styleProperty).IsNotEmpty()
                ? new ColorButton(EventHandlerLocation.Client, resourceThemeManager,currentFormatting[styleProperty])
                : new ColorButton(EventHandlerLocation.Client, resourceThemeManager,themeComponent);
            button.Name = name;
            button.IconName = IconNames.BorderColor;
            button.RichTooltip = RichTooltipBorderColorOptions(name);
            // GetCurrentBorderStyle falls back to "Solid" when no style is stored, which is not
            // "none", so a cell with no stored style gets an enabled color button.
            button.Enabled = GetCurrentBorderStyle(borderStyle) != "none";
            return button;
        }

        /// <summary>
        /// Old-UI counterpart of CreateCellBorderColorButton, with the same fallback to the theme
        /// component but no enabled state or tooltip.
        /// </summary>
        MenuColorSelector CreateColorSelector(Type name, StyleProperty styleProperty, Enum themeComponent)
        {
            var item = currentFormatting.Get(styleProperty).IsNotEmpty()
                ? new MenuColorSelector(EventHandlerLocation.Client, resourceThemeManager,currentFormatting[styleProperty])
                : new MenuColorSelector(EventHandlerLocation.Client, resourceThemeManager,themeComponent);
            item.Name = name;
            return item;
        }

        /// <summary>
        /// Seeded with the theme's table color string, not the component key, so it shows the
        /// resolved value.
        /// </summary>
        MenuColorSelector CreateTableBorderColorSelector()
        {
            return new MenuColorSelector(EventHandlerLocation.Client, resourceThemeManager,resourceThemeManager[tableBorderColorComponent])
            {
                Name = typeof(OptionItemTypes.Formatting.TableBorderColor),
                RichTooltip = RichTooltipBorderColorOptions(typeof(OptionItemTypes.Formatting.TableBorderColor))
            };
        }
    
        /// <summary>
        /// Same pattern as the style tooltips: one title and content per edge or table, a shared
        /// help key, and null for anything else.
        /// </summary>
        static RichTooltip RichTooltipBorderColorOptions(Type name)
        {
            if( name == typeof(OptionItemTypes.Formatting.TableBorderColor))
            {
                return new RichTooltip(UserControlText.ToolTip_TableBorderColor_Title, UserControlText.ToolTip_TableBorderColor_Content, "T_Table_BorderColor");
            }
            if (name == typeof(OptionItemTypes.Formatting.TopBorderColor))
            {
                return new RichTooltip(UserControlText.ToolTip_TopBorderColor_Title, UserControlText.ToolTip_TopBorderColor_Content, "T_Table_BorderColor");
            }
            if (name == typeof(OptionItemTypes.Formatting.LeftBorderColor))
            {
                return new RichTooltip(UserControlText.ToolTip_LeftBorderColor_Title, UserControlText.ToolTip_LeftBorderColor_Content, "T_Table_BorderColor");
            }
            if ( name == typeof(OptionItemTypes.Formatting.RightBorderColor))
            {
                return new RichTooltip(UserControlText.ToolTip_RightBorderColor_Title, UserControlText.ToolTip_RightBorderColor_Content, "T_Table_BorderColor");
            }
            if ( name == typeof(OptionItemTypes.Formatting.BottomBorderColor))
            {
                return new RichTooltip(UserControlText.ToolTip_BottomBorderColor_Title, UserControlText.ToolTip_BottomBorderColor_Content, "T_Table_BorderColor");
            }
            return null;
        }
        #endregion

        #region Border width
        /// <summary>
        /// Width strings are parsed as CSS units with the invariant culture and truncated to whole
        /// pixels; for example "2px" gives 2 and "1.5px" gives 1. The dictionary indexer requires
        /// the width key to be present.
        /// </summary>
        RibbonItem CreateTopBorderWidthOption()
        {
            // The style passed along decides both whether the drop-down is enabled and whether a 0
            // option is offered.
            var width = (int)new System.Web.UI.WebControls.Unit(currentFormatting[StyleProperty.BorderTopWidth], CultureInfo.InvariantCulture).Value;
            return CreateBorderWidthOption(typeof(OptionItemTypes.Formatting.TopBorderWidth), width, GetCurrentBorderStyle(StyleProperty.BorderTopStyle));
        }

        RibbonItem CreateLeftBorderWidthOption()
        {
            var width = (int)new System.Web.UI.WebControls.Unit(currentFormatting[StyleProperty.BorderLeftWidth], CultureInfo.InvariantCulture).Value;
            return CreateBorderWidthOption(typeof(OptionItemTypes.Formatting.LeftBorderWidth), width, GetCurrentBorderStyle(StyleProperty.BorderLeftStyle));
        }

        RibbonItem CreateRightBorderWidthOption()
        {
            var width = (int)new System.Web.UI.WebControls.Unit(currentFormatting[StyleProperty.BorderRightWidth], CultureInfo.InvariantCulture).Value;
            return CreateBorderWidthOption(typeof(OptionItemTypes.Formatting.RightBorderWidth), width, GetCurrentBorderStyle(StyleProperty.BorderRightStyle));
        }

        RibbonItem CreateBottomBorderWidthOption()
        {
            var width = (int)new System.Web.UI.WebControls.Unit(currentFormatting[StyleProperty.BorderBottomWidth], CultureInfo.InvariantCulture).Value;
            return CreateBorderWidthOption(typeof(OptionItemTypes.Formatting.BottomBorderWidth), width, GetCurrentBorderStyle(StyleProperty.BorderBottomStyle));
        }

        /// <summary>
        /// The table width and style both come from the theme, so table widths follow the theme
        /// rather than any cell's formatting.
        /// </summary>
        RibbonItem CreateTableBorderWidthOption()
        {
            // Same parsing as the cell widths, but the source string is the theme's table width
            // value.
            var width = (int)new System.Web.UI.WebControls.Unit(resourceThemeManager[tableBorderWidthComponent], CultureInfo.InvariantCulture).Value;
            return CreateBorderWidthOption(typeof(OptionItemTypes.Formatting.TableBorderWidth), width, resourceThemeManager[tableBorderStyleComponent]);
        }

        /// <summary>
        /// Returns the stored style string or "Solid"; callers only test it against "none", so the
        /// casing of the default does not change their result.
        /// </summary>
        string GetCurrentBorderStyle(StyleProperty style)
        {
            return currentFormatting.GetOrDefault(style) ?? (BorderStyle.Solid.ToString());
        }

        /// <summary>
        /// Returns a narrow single-select drop-down of pixel widths, disabled when the border style
        /// is "none".
        /// </summary>
        RibbonItem CreateBorderWidthOption(System.Type name, int value, string borderStyleValue)
        {
            var enabled = borderStyleValue != "none";

            // Unlike the style drop-down, width has no label in the new UI at all; the old UI
            // shows the generic width label.
            var item = new DropDown(EventHandlerLocation.None)
            {
                Name = name,
                Text = profile.IsUsingNewUI() ? null : UserControlText.Label_Width,
                RichTooltip = RichTooltipBorderWidthOptions(name),
                SingleSelect = true,
                Enabled = enabled,
                Width = 4
            };
            // The choices depend on the style value as well as the selected width, see
            // BorderWidthOptions.
            item.Items.AddRange(BorderWidthOptions(name, value, borderStyleValue));

            return item;
        }

        /// <summary>
        /// One tooltip per width drop-down, all sharing the same help key, and null for any other
        /// type.
        /// </summary>
        static RichTooltip RichTooltipBorderWidthOptions(System.Type name)
        {
           
            if (name == typeof(OptionItemTypes.Formatting.TableBorderWidth))
            {
                return new RichTooltip(UserControlText.ToolTip_TableBorderWidth_Title, UserControlText.ToolTip_TableBorderWidth_Content, "T_Table_BorderWidth");
            }
            if (name == typeof(OptionItemTypes.Formatting.TopBorderWidth))
            {
                return new RichTooltip(UserControlText.ToolTip_TopBorderWidth_Title, UserControlText.ToolTip_TopBorderWidth_Content, "T_Table_BorderWidth");
            }
            if (name == typeof(OptionItemTypes.Formatting.LeftBorderWidth))
            {
                return new RichTooltip(UserControlText.ToolTip_LeftBorderWidth_Title, UserControlText.ToolTip_LeftBorderWidth_Content, "T_Table_BorderWidth");
            }
            if (name == typeof(OptionItemTypes.Formatting.RightBorderWidth))
            {
                return new RichTooltip(UserControlText.ToolTip_RightBorderWidth_Title, UserControlText.ToolTip_RightBorderWidth_Content, "T_Table_BorderWidth");
            }
            if (name == typeof(OptionItemTypes.Formatting.BottomBorderWidth))
            {
                return new RichTooltip(UserControlText.ToolTip_BottomBorderWidth_Title, UserControlText.ToolTip_BottomBorderWidth_Content, "T_Table_BorderWidth");
            }
            return null;
        }

        /// <summary>
        /// Yields six toggle buttons. They run 1 to 6 normally, or 0 to 5 when the style is "none",
        /// so a zero width can be shown checked when the border is off.
        /// </summary>
        static IEnumerable<RibbonItem> BorderWidthOptions(System.Type name, int selectedValue, string borderStyleValue)
        {
            // For example, style "none" with width 0 gives 0,1,2,3,4,5 with 0 checked; style
            // "solid" with width 0 gives 1 to 6 and nothing checked. A width of 7 checks nothing
            // either way.
            var sizes = Enumerable.Range(borderStyleValue == "none" ? 0 : 1, 6);
            // Value carries the unit for the client ("3px"), IdSuffix the bare number ("3"), and
            // Text is formatted for the user's culture.
            return sizes.Select(width => new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = name,
                Value = width.ToPlainString() + "px",
                IdSuffix = width.ToPlainString(),
                Text = width.ToString(CurrentCultures.Formatting),
                Checked = width == selectedValue
            });
        }
        #endregion

        #endregion
    }
}
