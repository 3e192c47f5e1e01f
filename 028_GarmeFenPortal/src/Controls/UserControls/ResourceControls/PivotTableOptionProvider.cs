/*
 * Builds the ribbon tabs and controls for a pivot table, and the context-menu entries for its
 * headers, cells and print-design page breaks. Each item starts from the current table state, such
 * as checked toggles, page sizes, number formats and the selection. Instance builders read the
 * option context and profile given to the constructor, plus the RibbonOptions, CanDesign and
 * CanViewReportingOptions properties. Every builder is a lazy iterator, so those properties are
 * read when a sequence is enumerated, not when it is requested. The classic and new UI put the
 * same freeze-pane, page-size and table-view items in different tabs. The static context-menu
 * members work from a selection context instead of instance state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Design;
using GarmeFen.Portal.OptionItemTypes.Design.PrintDesign;
using GarmeFen.Portal.OptionItemTypes.PivotTableContextMenu;
using GarmeFen.Portal.OptionItemTypes.TableFormatting;
using GarmeFen.Portal.OptionItemTypes.View;
using GarmeFen.Presentation.PageBreakPreview;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Logging;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.UI;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.XpressionGrid;
using Axis = Pelvazo.Query.QueryParts.Axis;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    // The ribbon's spin edit, not the Web control UserControls.SpinEdit (found first from this namespace).
    using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;

    /// <summary>
    ///  Class for creation of pivot table option items for use as ribbon items and in context menus
    /// </summary>
    public class PivotTableOptionProvider
    {
        /// <summary>
        /// Source of the live table state: the resource instance and its appearance, the page
        /// manager, the theme manager, the table options and the print-design flag. Each item's
        /// initial checked, value and enabled state is read from here.
        /// </summary>
        private PivotTables.IPivotTableOptionContext _optionContext;
        /// <summary>
        /// IsUsingNewUI on this profile picks between the classic and new ribbon layout in most
        /// builders below, changing group, label, sort order and tab placement. Its options also
        /// gate the section-based and red-negative number formatting items.
        /// </summary>
        private IOrganizationScopedProfile _profile;

        /// <summary>
        ///  Instantiate with the pivot table run time settings
        /// </summary>
        /// <param name="context"></param>
        public PivotTableOptionProvider(PivotTables.IPivotTableOptionContext context, IOrganizationScopedProfile profile)
        {
            _optionContext = context;
            _profile = profile;
        }

        /// <summary>
        ///  Get and set how the ribbon should be presented
        /// </summary>
        public PivotTableRibbonOptions RibbonOptions { get; set; }

        /// <summary>
        ///  Indicate whether the pivot table is user editable
        /// </summary>
        public bool CanDesign { get; set; }

        /// <summary>
        ///  If false certain options will not be shown to the user, such as frozen panes and signflipping
        /// </summary>
        public bool CanViewReportingOptions { get; set; }

        /// <summary>
        ///  Returns all option items for use as ribbon items
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> Items
        {
            // Tabs come out in concatenation order: toolbar, data, view, table formatting. The
            // view tab is left out in the new UI because GetTableFormatting appends the same
            // freeze-pane, page-size and table-view items there, so each appears once in either
            // layout. Every enumeration of Items rebuilds all the items from the current state.
            get { return GetToolbar().Concat(GetDataTab()).Concat(_profile.IsUsingNewUI() ? Enumerable.Empty<PelvazoOptionItemBase>() : GetViewTab()).Concat(GetTableFormatting()); }
        }

        private IEnumerable<PelvazoOptionItemBase> GetToolbar()
        {
            // Only the new UI gets a toolbar tab, holding just the pager. In the classic UI this
            // sequence is empty and GetViewTab adds the pager instead.
            if (_profile.IsUsingNewUI())
            {
                RibbonItem tab = OptionItemTypes.Tabs.Toolbar.CreateTab();
                tab.Items.Add(GetPagerItem(_optionContext));

                yield return tab;
            }
        }

        internal IEnumerable<PelvazoOptionItemBase> GetDataTab()
        {
            // The tab is always created, but it is yielded only when reporting options are visible
            // and the simple pivot view switch is off; otherwise the data tab is absent
            // altogether.
            RibbonItem tab = OptionItemTypes.Tabs.Data.CreateTab();
            if (CanViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                // In the new UI, remove sorting and remove ordering are flat items in the layout
                // group built by TableViewItems, so this split button is added only in the classic
                // UI.
                if (!_profile.IsUsingNewUI())
                {
                    tab.Items.AddRange(DataRemoveSortingOptions());
                }

                // Bit test on the ribbon options: the break-hierarchy toggle appears only when the
                // caller set BreakHierarchy in RibbonOptions. Its checked state mirrors the
                // resource's BreakHierarchy value.
                if ((RibbonOptions & PivotTableRibbonOptions.BreakHierarchy) != 0)
                {
                    tab.Items.Add(new ToggleRibbonButton(EventHandlerLocation.Client)
                    {
                        Name = typeof(BreakHierarchy),
                        SortOrder = 42,

                        Group = _profile.IsUsingNewUI() ?
                            UserControlText.Group_Data :
                            CellSetText.Group_Axes,

                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_BreakHierarchy_svg,
                        Text = PivotTableText.Label_BreakHierarchy,
                        ToolTip = PivotTableText.Tooltip_BreakHierarchy,

                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_BreakHierarchy_Title, PivotTableText.Tooltip_BreakHierarchy, "T_Analysis_BreakHierarchy"),
                        HandledOn = EventHandlerLocation.Client,
                        Checked = _optionContext.ResourceInstance.BreakHierarchy,
                        Accelerator = "h"
                    });
                }

                yield return tab;
            }
        }

        private static IEnumerable<RibbonItem> DataRemoveSortingOptions()
        {
            // Remove sorting is the large split button. Remove ordering is added below as its
            // drop-down child, in the same group and with sort order 40. The two accelerators
            // share the leading z.
            var removeSortButton = new SplitButton(EventHandlerLocation.Client)
            {
                Name = typeof(RemoveSorting),
                SortOrder = 40,
                Group = CellSetText.Group_Axes,
                // removing sorting is a major operation so needs main prominence
                Size = OptionItemSize.Big,
                Text = PivotTableText.Label_RemoveSorting,
                ToolTip = PivotTableText.Tooltip_RemoveSorting,
                RichTooltip = new RichTooltip(PivotTableText.Tooltip_RemoveSorting_Title,
                    PivotTableText.Tooltip_RemoveSorting, "T_Table_RemoveSorting"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_RemoveSorting_svg,
                Enabled = true,
                Accelerator = "z s",
            };

            removeSortButton.Items.Add(new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(RemoveOrdering),
                SortOrder = 40,
                Group = CellSetText.Group_Axes, 
                Text = PivotTableText.Label_RemoveOrdering,
                ToolTip = PivotTableText.Tooltip_RemoveOrdering,
                RichTooltip = new RichTooltip(PivotTableText.Tooltip_RemoveOrdering_Title,
                    PivotTableText.Tooltip_RemoveOrdering, "T_Table_RemoveOrdering"),
                // removing ordering is a minor operation so has smaller size than removing sorting
                Size = OptionItemSize.VerySmall,
                Accelerator = "z o",
            });
            
            yield return removeSortButton;
        }

        internal IEnumerable<PelvazoOptionItemBase> GetViewTab()
        {
            // Reached from Items only in the classic UI. Items are added as freeze panes, pager,
            // page sizes and table-view items; each helper applies its own gates and may add
            // nothing, so the tab can end up holding only the pager or nothing at all.
            RibbonItem tab = OptionItemTypes.Tabs.View.CreateTab();
            tab.Items.AddRange(FreezePanes());

            // The pager is left out while the print layout is being designed.
            if (!_optionContext.IsInPrintDesignMode)
            {
                tab.Items.Add(GetPagerItem(_optionContext));
            }

            tab.Items.AddRange(PageSizeItems());
            tab.Items.AddRange(TableViewItems());

            yield return tab;
        }

        private IEnumerable<RibbonItem> TableViewItems()
        {
            // Every item here needs design rights, visible reporting options, no print-design mode
            // and the simple pivot view switch off. If any of these fails, the sequence is empty.
            if (CanDesign && !_optionContext.IsInPrintDesignMode && CanViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                // Tables whose options include DisableMemberHiding get no show-hidden-members
                // toggle. Otherwise its checked state follows the context's ShowHiddenMembers.
                if (!_optionContext.PivotTableOptions.HasFlag(PivotTableOptions.DisableMemberHiding))
                {
                    yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                    {
                        Name = typeof(ShowHiddenMembers),
                        SortOrder = _profile.IsUsingNewUI() ? 85 : 32,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_ShowHiddenMembers_svg,
                        Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : UserControlText.Group_Show,
                        Text = PivotTableText.Label_ShowHiddenMembers,
                        ToolTip = PivotTableText.Tooltip_ShowHiddenMembers,
                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_ShowHiddenMembers_Title, PivotTableText.Tooltip_ShowHiddenMembers, "T_Table_RemovingAndRestoringMembers"),
                        Checked = _optionContext.ShowHiddenMembers,
                        HandledOn = EventHandlerLocation.Client,
                        Accelerator = "r"
                    };
                }

                // Offered only while the global link-attributes switch is on. Checked is the
                // inverse of the stored DisableLinkAttributes, so a table with
                // DisableLinkAttributes false shows the toggle as checked.
                if (CoreSwitch.LinkAttributes.Enabled)
                {
                    yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                    {
                        Name = typeof(EnableLinkAttributes),
                        SortOrder = _profile.IsUsingNewUI() ? 86 : 33,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_LinkAttributeHyperlinks_svg,
                        Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : UserControlText.Group_Show,
                        Text = PivotTableText.Label_LinkAttributeHyperlinks,
                        ToolTip = PivotTableText.Tooltip_LinkAttributeHyperlinks,
                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_LinkAttributeHyperlinks_Title, PivotTableText.Tooltip_LinkAttributeHyperlinks),
                        Checked = !_optionContext.ResourceInstance.PivotTableAppearance.DisableLinkAttributes,
                        HandledOn = EventHandlerLocation.Client
                    };
                }

                // show columns or rows only
                if ((RibbonOptions & PivotTableRibbonOptions.ToggleAxes) > 0)
                {
                    // The two axis toggles are checked from the stored DisplayAxes value; when it
                    // is neither XAxisOnly nor YAxisOnly, both are unchecked. Value carries the
                    // DisplayAxis member as its integer in plain text.
                    yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                    {
                        Name = typeof(XAxisOnly),
                        Text = _profile.IsUsingNewUI() ? PivotTableText.Label_ColumnHeadersOnly : PivotTableText.Label_ColumnHeaders,
                        SortOrder = _profile.IsUsingNewUI() ? 95 : 55,
                        Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : PivotTableText.Group_ShowOnly,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_ColumnHeaders_svg,
                        ToolTip = PivotTableText.Tooltip_XAxisOnly,
                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_XAxisOnly_Title, PivotTableText.Tooltip_XAxisOnly, "T_Table_HeadersOnly"),
                        Checked = _optionContext.ResourceInstance.PivotTableAppearance.DisplayAxes == DisplayAxis.XAxisOnly,
                        Value = ((int)DisplayAxis.XAxisOnly).ToPlainString(),
                        Accelerator = "h c"
                    };

                    yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                    {
                        Name = typeof(YAxisOnly),
                        Text = _profile.IsUsingNewUI() ? PivotTableText.Label_RowHeadersOnly : PivotTableText.Label_RowHeaders,
                        SortOrder = _profile.IsUsingNewUI() ? 96 : 56,
                        Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : PivotTableText.Group_ShowOnly,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_RowHeaders_svg,
                        ToolTip = PivotTableText.Tooltip_YAxisOnly,
                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_YAxisOnly_Title,
                            PivotTableText.Tooltip_YAxisOnly, "T_Table_HeadersOnly"),
                        Checked = _optionContext.ResourceInstance.PivotTableAppearance.DisplayAxes == DisplayAxis.YAxisOnly,
                        Value = ((int)DisplayAxis.YAxisOnly).ToPlainString(),
                        Accelerator = "h r"
                    };
                }

                // New UI only: clean view, remove sorting and remove ordering are placed at the
                // end of the layout group with sort orders 100, 101 and 102. They replace the
                // classic split button built by DataRemoveSortingOptions.
                if (_profile.IsUsingNewUI())
                {
                    yield return CellSetOptionProvider.CleanViewQuery(DashboardText.Group_Layout, 100);
                    yield return new RibbonItem(EventHandlerLocation.Client)
                    {
                        Name = typeof(RemoveSorting),
                        SortOrder = 101,
                        Group = DashboardText.Group_Layout, 
                        Text = PivotTableText.Label_RemoveSorting,
                        ToolTip = PivotTableText.Tooltip_RemoveSorting,
                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_RemoveSorting_Title, PivotTableText.Tooltip_RemoveSorting, "T_Table_RemoveSorting"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_RemoveSorting_svg,
                        Enabled = true,
                        Accelerator = "z s",
                    };
                    yield return new RibbonItem(EventHandlerLocation.Client)
                    {
                        Name = typeof(RemoveOrdering),
                        SortOrder = 102,
                        Group = DashboardText.Group_Layout,
                        Text = PivotTableText.Label_RemoveOrdering,
                        ToolTip = PivotTableText.Tooltip_RemoveOrdering,
                        RichTooltip = new RichTooltip(PivotTableText.Tooltip_RemoveOrdering_Title, PivotTableText.Tooltip_RemoveOrdering, "T_Table_RemoveOrdering"),
                        IconName = IconNames.Blank,
                        Size = OptionItemSize.VerySmall,
                        Accelerator = "z o",
                    };
                }
            }
        }

        private IEnumerable<SpinEdit> PageSizeItems()
        {
            // Page sizes need design rights and are left out in print-design mode.
            if (CanDesign && !_optionContext.IsInPrintDesignMode)
            {
                // Both spin edits use this panel row name with a flex of 1 each. The classic
                // layout uses Row Top and Bottom to place them instead.
                var pageSizeRow = "page size";
                    
                // Columns per page starts from the stored horizontal page size. Input is limited
                // to whole numbers from 1 to 5000.
                yield return new SpinEdit(EventHandlerLocation.Client)
                {
                    Name = typeof(PageColumns),
                    Text = _profile.IsUsingNewUI() ? PivotTableText.Label_ColumnsPerPage : PivotTableText.Label_PageColumns,
                    ToolTip = PivotTableText.Tooltip_PageColumns,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_PageColumns_Title, PivotTableText.Tooltip_PageColumns, "T_Table_TableSizePerPage"),
                    Minimum = 1,
                    Maximum = 5000,
                    IntegerOnly = true,
                    NumericValue = _optionContext.ResourceInstance.PivotTableAppearance.HorizontalPageSize,
                    Row = RibbonItemRow.Top,
                    Size = OptionItemSize.Small,
                    SortOrder = _profile.IsUsingNewUI() ? 90 : 52,
                    Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : UserControlText.Group_Navigation,
                    RightAlign = true,
                    Accelerator = "p c",
                    PanelRow = pageSizeRow,
                    PanelRowFlex = 1,
                };
                // Rows per page mirrors the columns spin edit but reads the vertical page size and
                // uses the bottom row.
                yield return new SpinEdit(EventHandlerLocation.Client)
                {
                    Name = typeof(PageRows),
                    Text = _profile.IsUsingNewUI() ? PivotTableText.Label_RowsPerPage : PivotTableText.Label_PageRows,
                    ToolTip = PivotTableText.Tooltip_PageRows,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_PageRows_Title, PivotTableText.Tooltip_PageRows, "T_Table_TableSizePerPage"),
                    Minimum = 1,
                    Maximum = 5000,
                    IntegerOnly = true,
                    NumericValue = _optionContext.ResourceInstance.PivotTableAppearance.VerticalPageSize,
                    Row = RibbonItemRow.Bottom,
                    Size = OptionItemSize.Small,
                    SortOrder = _profile.IsUsingNewUI() ? 91 : 53,
                    Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : UserControlText.Group_Navigation,
                    RightAlign = true,
                    Accelerator = "p r",
                    PanelRow = pageSizeRow,
                    PanelRowFlex = 1,
                };
            }
        }

        private IEnumerable<ToggleRibbonButton> FreezePanes()
        {
            // Freeze panes shares the reporting-options and simple-view gates and is left out in
            // print-design mode. Unlike the page sizes, it does not need design rights.
            if (!_optionContext.IsInPrintDesignMode && CanViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                {
                    Name = typeof(FreezePanes),
                    SortOrder = _profile.IsUsingNewUI() ? 80 : 57,
                    Group = _profile.IsUsingNewUI() ? DashboardText.Group_Layout : UserControlText.Group_Show,
                    Text = PivotTableText.Label_FreezePanes,
                    ToolTip = PivotTableText.Tooltip_FreezePanes,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_FreezePanes_Title, PivotTableText.Tooltip_FreezePanes, "T_Table_FreezePanes"),
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_FreezePanes_svg,
                    HandledOn = EventHandlerLocation.Client,
                    Checked = _optionContext.ResourceInstance.PivotTableAppearance.FreezePanes,
                    Accelerator = "f",
                };
            }
        }

        private IEnumerable<PelvazoOptionItemBase> GetTableFormatting()
        {
            // The whole formatting tab is skipped without design rights, without visible reporting
            // options, or while the simple pivot view switch is on.
            if (!CanDesign || !CanViewReportingOptions || PortalSwitch.SimplePivotView.Enabled)
            {
                yield break;
            }

            RibbonItem tabItem = OptionItemTypes.Tabs.TableFormatting.CreateTab();

            // The ribbon tab passes DataSelections.Empty, so formatting values and enabled states
            // are worked out for an empty selection. The same builders accept any IDataSelections.
            tabItem.Items.AddRange(GetNumberFormattingItems(_optionContext, DataSelections.Empty, _profile));
            tabItem.Items.AddRange(GetCellFormattingItems(_optionContext, DataSelections.Empty));
            
            // In the new UI the view-tab items are appended here, after the number and cell
            // formatting items.
            if (_profile.IsUsingNewUI())
            {
                tabItem.Items.AddRange(FreezePanes());
                tabItem.Items.AddRange(PageSizeItems());
                tabItem.Items.AddRange(TableViewItems());
            }

            yield return tabItem;
        }

        public static IEnumerable<PelvazoOptionItemBase> GetNumberFormattingItems(PivotTables.IPivotTableOptionContext context,
            IDataSelections selections, IOrganizationScopedProfile profile)
        {
            // The selection's format is read once and feeds every control below: the format combo,
            // display units, decimal count, currency symbol, custom format and red negatives.
            Pelvazo.Olap.NumberFormat selectionNumberFormat = context.GetNumberFormatting(selections);
            bool canBeNumberFormatted = CanBeNumberFormatted(selections);

            // The combo is created with the cube format as its starting point. Its Value is then
            // overwritten with the selection's format text further down.
            ComboBox numericFormat = RibbonNumberFormatComboHelper.CreateNumberFormatCombo(EventHandlerLocation.Client,
                typeof(NumericFormat), "", Pelvazo.Olap.NumberFormat.Cube, profile);

            // Only the new UI gives the combo a label; the classic ribbon shows it without text.
            numericFormat.Text = profile.IsUsingNewUI() ? ControlText.Label_NumberFormat : null;
            numericFormat.ToolTip = PivotTableText.Tooltip_NumberFormatting;
            numericFormat.RichTooltip = new RichTooltip(PivotTableText.Tooltip_NumberFormatting_Title, PivotTableText.Tooltip_NumberFormatting, "T_Table_NumberStyle");
            numericFormat.Group = UserControlText.Group_NumberStyle;
            numericFormat.SortOrder = 70;
            numericFormat.Size = OptionItemSize.Small;
            numericFormat.Row = RibbonItemRow.Top;
            // Value is either the format type's name or, for a custom format without sections, the
            // raw custom format string; see GetNumberFormatText. The currency symbol's enabled
            // check below compares against this value, so it must be set first.
            numericFormat.Value = GetNumberFormatText(selectionNumberFormat, profile);
            numericFormat.Enabled = canBeNumberFormatted;
            numericFormat.Accelerator = "n";
            // The format combo and display units share the NumberFormat panel row, weighted 3 to
            // 2.
            numericFormat.PanelRow = "NumberFormat";
            numericFormat.PanelRowFlex = 3;

            yield return numericFormat;

            DropDown displayUnits = RibbonNumberFormatComboHelper.CreateDisplayUnitFormatOption(EventHandlerLocation.Client,
                typeof(DisplayUnitFormat), selectionNumberFormat, profile);

            displayUnits.Text = profile.IsUsingNewUI() ? ControlText.Label_DisplayUnits : null;
            displayUnits.ToolTip = PivotTableText.Tooltip_DisplayUnitFormatting;
            displayUnits.RichTooltip = new RichTooltip(PivotTableText.Tooltip_DisplayUnitFormatting_Title, PivotTableText.Tooltip_DisplayUnitFormatting, "T_Table_NumberStyle");
            displayUnits.Group = UserControlText.Group_NumberStyle;
            // Display units sorts right after the combo in the new UI (71), and after the currency
            // symbol in the classic UI (73 against 72).
            displayUnits.SortOrder = profile.IsUsingNewUI() ? 71 : 73;
            displayUnits.Size = OptionItemSize.Small;
            displayUnits.Row = RibbonItemRow.Top;
            displayUnits.Value = selectionNumberFormat.DisplayUnits.ToString();
            displayUnits.PanelRow = "NumberFormat";
            displayUnits.PanelRowFlex = 2;
            // Only ever disabled here; when formatting is allowed, the enabled state left by
            // CreateDisplayUnitFormatOption stands.
            if (!canBeNumberFormatted)
            {
                displayUnits.Enabled = false;
            }

            yield return displayUnits;

            // Decimal places: Convert.ToInt16 with the invariant culture turns the digit count
            // into the spin value, within 0 to 100. It is enabled only if the format combo is
            // enabled and the format supports decimals. With section formatting it is hidden for
            // custom formats, where the custom format editor below is shown instead.
            yield return new SpinEdit(EventHandlerLocation.Client)
            {
                Name = typeof(NumberDecimalsFormat),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_DecimalDigit_svg,
                ToolTip = PivotTableText.Tooltip_DecimalFormatting,
                RichTooltip = new RichTooltip(PivotTableText.Tooltip_DecimalFormatting_Title, PivotTableText.Tooltip_DecimalFormatting, "T_Table_NumberStyle"),
                Group = UserControlText.Group_NumberStyle,
                NumericValue = Convert.ToInt16(selectionNumberFormat.NumberDecimalDigits, CultureInfo.InvariantCulture),
                IntegerOnly = true,
                SortOrder = profile.IsUsingNewUI() ? 72 : 71,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                Minimum = 0,
                Maximum = 100,
                Enabled = numericFormat.Enabled && selectionNumberFormat.SupportsDecimalFormatting(),
                Hidden = profile.Options.IsUsingSectionsForNumberFormatting() && selectionNumberFormat.FormatType == Pelvazo.Olap.NumberFormatType.Custom,
                Accelerator = "d",
                PanelRow = "NumberFormatDetails",
                Width = "5em"
            };

            // Like the format combo, the currency combo is created with the cube format and then
            // given the selection's currency symbol as its value.
            ComboBox currencySymbol = RibbonNumberFormatComboHelper.CreateCurrencyFormatCombo(EventHandlerLocation.Client, typeof(CurrencyFormat), "", Pelvazo.Olap.NumberFormat.Cube, profile);
            currencySymbol.ToolTip = PivotTableText.Tooltip_CurrencySymbol;
            currencySymbol.RichTooltip = new RichTooltip(PivotTableText.Tooltip_CurrencySymbol_Title, PivotTableText.Tooltip_CurrencySymbol, "T_Table_NumberStyle");
            currencySymbol.Group = UserControlText.Group_NumberStyle;
            currencySymbol.SortOrder = profile.IsUsingNewUI() ? 73 : 72;
            currencySymbol.Size = OptionItemSize.Small;
            currencySymbol.Row = RibbonItemRow.Bottom;
            currencySymbol.Value = selectionNumberFormat.CurrencySymbol;
            currencySymbol.Accelerator = "c";
            currencySymbol.PanelRow = "NumberFormatDetails";
            currencySymbol.Hidden = profile.Options.IsUsingSectionsForNumberFormatting() && selectionNumberFormat.FormatType == Pelvazo.Olap.NumberFormatType.Custom;
            // The symbol is editable only when the combo value names Currency or LocalCurrency. A
            // custom format without sections puts a raw format string in Value, which matches
            // neither name, so the symbol is disabled then.
            currencySymbol.Enabled = numericFormat.Enabled && (numericFormat.Value == Enum.GetName(typeof(Pelvazo.Olap.NumberFormatType), Pelvazo.Olap.NumberFormatType.Currency)
                || numericFormat.Value == Enum.GetName(typeof(Pelvazo.Olap.NumberFormatType), Pelvazo.Olap.NumberFormatType.LocalCurrency));

            yield return currencySymbol;

            // With section formatting, a dedicated custom format editor is added. It is hidden
            // unless the selection's type is Custom and is preloaded with its CustomFormat.
            if (profile.Options.IsUsingSectionsForNumberFormatting())
            {
                yield return new CustomNumberFormat(EventHandlerLocation.Client)
                {
                    Name = typeof(CustomNumericFormat),
                    Group = UserControlText.Group_NumberStyle,
                    PanelRow = "NumberFormatDetails",
                    Accelerator = "n",
                    SortOrder = 73,
                    Hidden = !(selectionNumberFormat.FormatType == Pelvazo.Olap.NumberFormatType.Custom),
                    Value = selectionNumberFormat.CustomFormat,
                    Enabled = canBeNumberFormatted
                };
            }

            // The red negatives toggle exists only when the profile enables it. It is checked from
            // the selection format's HasRedNegatives and enabled under the same rule as the format
            // combo.
            if (profile.Options.IsUsingRedNegativeNumberFormatting())
            {
                yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                {
                    Name = typeof(RedNegativesFormat),
                    SortOrder = 74,
                    Group = UserControlText.Group_NumberStyle,
                    Text = PivotTableText.Label_RedNegatives,
                    ToolTip = PivotTableText.Tooltip_RedNegatives,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_RedNegatives_Title, PivotTableText.Tooltip_RedNegatives, "T_Table_RedNegatives"),
                    HandledOn = EventHandlerLocation.Client,
                    Checked = selectionNumberFormat.HasRedNegatives,
                    IconName = IconNames.NegativeOne,
                    Enabled = canBeNumberFormatted
                };
            }
        }

        /// <summary>
        /// Gives the text the format combo shows. Example: a Custom format whose CustomFormat is
        /// "0.0%", without section formatting, returns "0.0%" itself. With section formatting it
        /// returns the type name "Custom", and the custom editor holds the format string.
        /// </summary>
        internal static string GetNumberFormatText(Pelvazo.Olap.NumberFormat format, IOrganizationScopedProfile profile)
        {
            if (format.FormatType == Pelvazo.Olap.NumberFormatType.Custom && !profile.Options.IsUsingSectionsForNumberFormatting())
            {
                return format.CustomFormat;
            }

            // Enum.GetName returns null if FormatType holds a value with no named member.
            return Enum.GetName(typeof(Pelvazo.Olap.NumberFormatType), format.FormatType);
        }

        public IEnumerable<PelvazoOptionItemBase> GetCellFormattingItems(PivotTables.IPivotTableOptionContext optionContext, IDataSelections selections)
        {
            // The selection's current style values, keyed by style property, seed the formatting
            // helper's controls.
            Dictionary<StyleProperty, string> selectionFormatting = optionContext.GetCellFormatting(selections);
            // True when a whole row or column axis is selected; the gradient toggle below is
            // disabled in that case.
            bool axisSelected = selections.Mode == NewSelectionMode.AllRowHeaders
                                || selections.Mode == NewSelectionMode.AllColumnHeaders;



            // FB 4548 - Move individual cell formatting styles into their own Group of tools instead of being tied to the options that add tabs to the ribbon.
            // we have a different mapping because of FB 4414
            var ribbonFormattingHelper = new Portal.Controls.UserControls.RibbonHelpers.RibbonFormattingHelper(selectionFormatting,
                EventHandlerLocation.Client,
                CellSetText.Group_Styling,
                CellSetText.Group_Alignment,
                CellSetText.Group_Cell,
                30,
                optionContext.ThemeManager,
                FontProvider,
                PivotTableStyleDefaults.CellSetTableThemeDefaults.Fonts.Formatting,
                PivotTableStyleDefaults.CellSetTableThemeDefaults.Borders.Formatting,
                optionContext.ResourceInstance.CellSetThemeSettings.TopBorderColorKey,
                optionContext.ResourceInstance.CellSetThemeSettings.LeftBorderColorKey,
                optionContext.ResourceInstance.CellSetThemeSettings.RightBorderColorKey,
                optionContext.ResourceInstance.CellSetThemeSettings.BottomBorderColorKey,
                optionContext.ResourceInstance.CellSetThemeSettings.TableBorderColorKey,
                optionContext.ResourceInstance.CellSetThemeSettings.TableBorderStyleKey,
                optionContext.ResourceInstance.CellSetThemeSettings.TableBorderWidthKey,
                selections.AnythingSelected,
                selections.Mode == NewSelectionMode.AllRowHeaders,
                selections.Mode == NewSelectionMode.AllColumnHeaders,
                _profile);

            // add the list of items returned to the ribbon
            foreach (var item in ribbonFormattingHelper.Items)
                yield return item;

            // Primary Color as per FB 3712
            yield return PrimaryColorButton(optionContext);

            // Secondary color as per FB 3712
            yield return SecondaryColorButton(optionContext);

            // The toggle's checked state is parsed from the theme's gradient setting with
            // bool.Parse. Only the text True or False, in any case and with surrounding spaces
            // allowed, parses; anything else throws.
            if (RibbonOptions.HasFlag(PivotTableRibbonOptions.MemberLevelGradient))
            {
                yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                {
                    Name = typeof(MemberLevelGradient),
                    Group = CellSetText.Group_Styling,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_MemberLevelGradient_svg,
                    Text = PivotTableText.Label_MemberLevelGradient,
                    ToolTip = PivotTableText.Tooltip_MemberLevelGradient,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_MemberLevelGradient, PivotTableText.Tooltip_MemberLevelGradient_Content, "T_Table_MemberGradient"),
                    SortOrder = 48,
                    Checked = bool.Parse(optionContext.ThemeManager[PivotTableStyleDefaults.Formatting.GradientEnabled]),
                    Enabled = !axisSelected,
                    Accelerator = "g"
                };
            }

            // Header indenting is offered only when the caller set RowHeaderIndenting. Both
            // buttons share sort order 47 and the HeaderIndent panel group.
            if (RibbonOptions.HasFlag(PivotTableRibbonOptions.RowHeaderIndenting))
            {
                // Both indent buttons are enabled only when the selection holds row headers and no
                // cells or nodes, as worked out by OnlyRowHeadersSelected.
                bool indentingEnabled = OnlyRowHeadersSelected(selections);
                yield return new RibbonItem(EventHandlerLocation.Client)
                {
                    Name = typeof(DecreaseHeaderIndenting),

                    // kept separate from the formatting icons so that they don't wrap with them
                    Group = _profile.IsUsingNewUI() ? CellSetText.Group_Styling : CellSetText.Group_Alignment,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingIndentDecrease_svg,
                    ToolTip = PivotTableText.Tooltip_DecreaseHeaderIndent,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_DecreaseHeaderIndent, PivotTableText.Tooltip_DecreaseHeaderIndent_Content, "T_Table_Alignment"),
                    SortOrder = 47,
                    Row = RibbonItemRow.Bottom,
                    Size = OptionItemSize.Small,
                    Enabled = indentingEnabled,
                    Accelerator = "i",
                    IconName = IconNames.IndentDecrease,
                    PanelRow = "CellLayout",
                    PanelRowGroup = "HeaderIndent",
                };
                yield return new RibbonItem(EventHandlerLocation.Client)
                {
                    Name = typeof(IncreaseHeaderIndenting),

                    // kept separate from the formatting icons so that they don't wrap with them
                    Group = _profile.IsUsingNewUI() ? CellSetText.Group_Styling : CellSetText.Group_Alignment,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_FormattingIndentIncrease_svg,
                    ToolTip = PivotTableText.Tooltip_IncreaseHeaderIndent,
                    RichTooltip = new RichTooltip(PivotTableText.Tooltip_IncreaseHeaderIndent, PivotTableText.Tooltip_IncreaseHeaderIndent_Content, "T_Table_Alignment"),
                    SortOrder = 47,
                    Row = RibbonItemRow.Bottom,
                    Size = OptionItemSize.Small,
                    Enabled = indentingEnabled,
                    Accelerator = "u",
                    IconName = IconNames.IndentIncrease,
                    PanelRow = "CellLayout",
                    PanelRowGroup = "HeaderIndent",
                };
            }
        }
        
        /// <summary>
        /// Shared by the new UI toolbar tab and the classic view tab. The control is shown both in
        /// the ribbon and in the viewer.
        /// </summary>
        internal static ClientControls.Ribbon.Pager GetPagerItem(PivotTables.IPivotTableOptionContext context)
        {
            // The page manager supplies the page grid and current page. Without a result the pager
            // is disabled and its tooltip says there are no pages.
            var manager = context.PageManager;
            return new ClientControls.Ribbon.Pager(EventHandlerLocation.Client)
            {
                Name = typeof(OptionItemTypes.View.Pager),
                DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.Viewer,
                Group = UserControlText.Group_Navigation,
                SortOrder = 50,
                Text = PivotTableText.Label_CurrentPage,
                ToolTip = manager.HasResult ? PivotTableText.Tooltip_CurrentPage : PivotTableText.Tooltip_NoPages,
                Rows = manager.VerticalPages,
                Columns = manager.HorizontalPages,
                CurrentPage = manager.CurrentPage,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageNumber_svg,
                Enabled = manager.HasResult,
                Accelerator = "p p",
            };
        }

        private static bool CanBeNumberFormatted(IDataSelections selections)
        {

            // Any mode other than Freeform counts as a whole-axis selection. Example: a Freeform
            // selection holding one cell tuple gives false for both tests, so number formatting is
            // disabled; a Freeform selection of headers with no cell tuples gives true.
            var isAnAxisSelected = selections.Mode != NewSelectionMode.Freeform;
            var isARowHeaderSelected = selections.NodesAndHeaders.Any() && selections.CellTuples.None();
            return isAnAxisSelected || isARowHeaderSelected;
        }

        private ColorButton PrimaryColorButton(PivotTables.IPivotTableOptionContext optionContext)
        {
            // Binds the button to the theme's primary background color key, using the table's
            // default background color as its fallback. The icon URL is generated at size 32 with
            // the variable color parameter.
            var button = new ColorButton(EventHandlerLocation.Client, optionContext.ThemeManager, optionContext.ResourceInstance.CellSetThemeSettings.PrimaryBackgroundColorKey, PivotTableStyleDefaults.Color.BackgroundColor)
            {
                Name = typeof(PrimaryBackgroundColor),
                Text = ScorecardViewText.Label_RowBackColor,
                SortOrder = _profile.IsUsingNewUI() ? 38 : 42,
                ToolTip = ScorecardViewText.ToolTip_RowBackColor,
                RichTooltip = new RichTooltip(PivotTableText.ToolTip_RowBackColor_Title, PivotTableText.ToolTip_RowBackColor_Content, "T_Table_RowBackgroundColor"),
                Group = CellSetText.Group_Styling,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(Scorecards.Scorecard.PrimaryRowColorImagePath, new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Accelerator = "r p",
                IconName = IconNames.PrimaryRowColor,
                PanelRow = "CellColoring",
                PanelRowGroup = "Colors",
            };

            return button;
        }


        private ColorButton SecondaryColorButton(PivotTables.IPivotTableOptionContext optionContext)
        {
            // Same as the primary button but bound to the secondary background key. In the new UI
            // both color buttons use sort order 38 and share the Colors panel group.
            var button = new ColorButton(EventHandlerLocation.Client, optionContext.ThemeManager, optionContext.ResourceInstance.CellSetThemeSettings.SecondaryBackgroundColorKey, PivotTableStyleDefaults.Color.BackgroundColor)
            {
                Name = typeof(SecondaryBackgroundColor),
                Text = ScorecardViewText.Label_AltRowBackColor,
                SortOrder = _profile.IsUsingNewUI() ? 38 : 43,
                ToolTip = ScorecardViewText.ToolTip_AltRowBackColor,
                RichTooltip = new RichTooltip(PivotTableText.ToolTip_AltRowBackColor_Title, PivotTableText.ToolTip_AltRowBackColor_Content, "T_Table_RowBackgroundColor"),
                Group = CellSetText.Group_Styling,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(Scorecards.Scorecard.AlternatingColorImagePath, new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Accelerator = "r a",
                IconName = IconNames.SecondaryRowColor,
                PanelRow = "CellColoring",
                PanelRowGroup = "Colors",
            };

            return button;
        }


        private static bool OnlyRowHeadersSelected(IDataSelections selections)
        {
            // Any selected cell or node gives false. Otherwise the result is whatever
            // Headers.AllNotEmpty returns for the test that each header lies in the row tree.
            if (!selections.Cells.Any() && !selections.Nodes.Any())
            {
                return selections.Headers.AllNotEmpty(n => n.Tree == SnapshotTree.Rows);
            }

            return false;
        }

        /// <summary>
        ///  Get items to appear in header context menu
        /// </summary>
        /// <param name="context"></param>
        /// <param name="canViewReportingOptions"></param>
        /// <returns></returns>
        internal static IEnumerable<PelvazoOptionItemBase> GetContextItems(PivotTableSelectionContext context, bool canViewReportingOptions)
        {
            // Header selections take priority: if any header is selected, cell items are not
            // considered. Cell items also need visible reporting options and the simple view
            // switch off.
            IEnumerable<PelvazoOptionItemBase> headerItems = Enumerable.Empty<PelvazoOptionItemBase>();

            if (context.Selections.Headers.Any())
            {
                headerItems = GetHeaderContextItems(context, canViewReportingOptions);
            }
            else if (context.Selections.Cells.Any() && canViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                headerItems = GetCellContextItems(context);
            }


            // Print-design items are appended in every case; GetPrintDesignItems returns nothing
            // unless print design mode is on.
            return headerItems.Concat(GetPrintDesignItems(context));
        }

        /// <summary>
        ///  Get items for MDDS node context menu
        /// </summary>
        /// <param name="context"></param>
        /// <param name="canViewReportingOptions"></param>
        /// <returns></returns>
        private static IEnumerable<PelvazoOptionItemBase> GetHeaderContextItems(PivotTableSelectionContext context, bool canViewReportingOptions)
        {
            // Section-header items are used only when every selected header is in the data tree,
            // reporting options are visible and the simple view switch is off. Any other header,
            // or either gate failing, leads to the axis-header items. GetContextItems calls this
            // only when at least one header is selected.
            if (!context.Selections.Headers.All(h => h.Tree == SnapshotTree.Data && canViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled))
            {
                return GetAxisHeaderContextItems(context, canViewReportingOptions);
            }

            return GetSectionHeaderContextItems(context);
        }

        /// <summary>
        ///  Get items for panels in the PTV
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private static IEnumerable<PelvazoOptionItemBase> GetSectionHeaderContextItems(PivotTableSelectionContext context)
        {
            // Uses the first selected header's hierarchy. This relies on at least one header being
            // selected, which GetContextItems checks before calling.
            string hierarchyUniqueName = context.Selections.Headers.First().NodeMember.Hierarchy;
            if (context.ViewMode == ResourceControlType.Audit)
            {
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                    typeof(RenameCell), PivotTableText.Label_RenameSectionHeader, 10);

                // The label and tooltip follow the current state: when this hierarchy's key is
                // among the resource's suppressed expansion hierarchies, the item offers to
                // unsuppress, otherwise to suppress.
                bool isSuppressed = context.ResourceInstance.IfIs<Analysis>(a => a.SuppressedExpansionHierarchies.Contains(PelvazoHierarchy.Key(hierarchyUniqueName)));

                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                    typeof(ToggleSuppressExpanding),  isSuppressed ? PivotTableText.Label_UnsuppressExpanding : PivotTableText.Label_SuppressExpanding, 15, isSuppressed ? PivotTableText.Tooltip_UnsuppressExpanding : PivotTableText.Tooltip_SuppressExpanding);
            }

            Axis rowsAxis = context.ResourceInstance.Query.RowsAxis;

            // The subtotal toggle needs a row axis that includes subtotals and has at least one
            // set. Its label offers to show subtotals when this hierarchy is already suppressed,
            // otherwise to hide them.
            if (rowsAxis.IncludeSubtotals && rowsAxis.Sets.Sets.Any())
            {
                bool isSuppressed = rowsAxis.SubtotalSuppressHierarchies.Any(h => h.UniqueName == hierarchyUniqueName);
                if (context.ViewMode == ResourceControlType.Audit)
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                        typeof(ToggleHierarchySubtotals), 
                        isSuppressed ? PivotTableText.Label_ShowHierarchySubTotals : PivotTableText.Label_HideHierarchySubTotals,
                        20,
                        isSuppressed ? PivotTableText.Tooltip_ShowHierarchySubTotals : PivotTableText.Tooltip_HideHierarchySubTotals);
                }
            }
        }

        /// <summary>
        /// Get items for headers on the axis
        /// </summary>
        /// <param name="context"></param>
        /// <param name="canViewReportingOptions"></param>
        private static IEnumerable<PelvazoOptionItemBase> GetAxisHeaderContextItems(PivotTableSelectionContext context, bool canViewReportingOptions)
        {
            // Only the first selected header is used, even when several are selected.
            var header = context.Selections.Headers.First();
            NTreeNode<PartialTupleTreeNodeInfo> headerNode = context.FindNode(header);
            // The node is looked up before this check, but a placeholder header gets no menu items
            // at all.
            if (header.IsPlaceholder)
            {
                yield break;
            }

            CellSetResource resource = context.ResourceInstance;
            // The null-conditional leaves cubeMember null when no cube definition is returned for
            // the connection. The member-properties and hide-member items need it non-null.
            IPelvazoMember cubeMember = CubeDefinitionFactory.GetCubeDef(resource.Connection)?.GetMember(headerNode.NodeValue.Member.UniqueName);
            var isColumnHeader = header.Tree == SnapshotTree.Columns;
            var isRowHeader = header.Tree == SnapshotTree.Rows;

            // A subtotal node offers expand-all or collapse-all according to its current state.
            if (headerNode.IsCollapsedSubtotal())
            {
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                    typeof(ExpandAllHierarchySubtotals), PivotTableText.Label_ExpandAllHierarchySubtotals, 30, PivotTableText.Tooltip_ExpandAllHierarchySubTotals);
            }

            if (headerNode.IsExpandedSubtotal())
            {
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                    typeof(CollapseAllHierarchySubtotals), PivotTableText.Label_CollapseAllHierarchySubtotals, 30, PivotTableText.Tooltip_CollapseAllHierarchySubTotals);
            }

            // view mode only applies to the pivot table
            if (context.ViewMode == ResourceControlType.Audit && canViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                // Insert blank is always offered in this branch. Remove blank is added only when
                // the node is itself a blank; labels follow the header's axis.
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(AddBlankNode),
                    isColumnHeader ? PivotTableText.Label_InsertBlankColumn : PivotTableText.Label_InsertBlankRow, 9,
                    isColumnHeader ? PivotTableText.Tooltip_InsertBlankColumn : PivotTableText.Tooltip_InsertBlankRow);

                if (headerNode.NodeValue.IsBlank)
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(RemoveBlankNode),
                        isColumnHeader ? PivotTableText.Label_RemoveBlankColumn : PivotTableText.Label_RemoveBlankRow, 10,
                        isColumnHeader ? PivotTableText.Tooltip_RemoveBlankColumn : PivotTableText.Tooltip_RemoveBlankRow);
                }
            }

            // In numbered-row tables an ordinary row header stops here. It gets no sorting,
            // expand/collapse, member properties, hide/unhide, rename or flip-sign items; summary
            // rows and column headers continue.
            if (context.PivotTableOptions.HasFlag(PivotTableOptions.NumberedRows) && isRowHeader && !headerNode.IsSummary())
            {
                yield break;
            }

            // Sorting items come from PivotTableViewSortingOptions, built from the node and the
            // resource.
            foreach (var item in PivotTableViewSortingOptions.GetItems(headerNode.NodeValue, resource))
            {
                yield return item;
            }

            // Summary nodes never get expand or collapse. Collapse is offered only when the
            // header's level actually has expansions in the resource.
            if (!headerNode.IsSummary())
            {
                ExpandableState expandableState = context.GetExpandableState(header);

                if (expandableState == ExpandableState.Expandable)
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                        typeof(ExpandLevel), PivotTableText.Label_ExpandLevel, 7, PivotTableText.Tooltip_ExpandLevel);
                }
                else if (expandableState == ExpandableState.Collapsible && LevelHasExpansions(context, header))
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                        typeof(CollapseLevel), PivotTableText.Label_CollapseLevel, 8, PivotTableText.Tooltip_CollapseLevel);
                }
            }

            // Blank headers get neither member properties nor hide/unhide items.
            if (!header.IsBlank)
            {
                // developers always want to know member info whenever they're interacting with a pivot table.
                if (cubeMember != null && context.ViewMode == ResourceControlType.Audit)
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                                    typeof(MemberProperties), PivotTableText.Label_MemberProperties, 130, PivotTableText.Tooltip_MemberProperties);
                }

                // Hide and unhide need Audit view, member hiding not disabled, visible reporting
                // options and the simple view switch off.
                if (context.ViewMode == ResourceControlType.Audit && !context.PivotTableOptions.HasFlag(PivotTableOptions.DisableMemberHiding) && canViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
                {
                    // Checks run in priority order: a hidden node offers unhide node, a hidden
                    // member offers unhide member, and only otherwise, when the header's axis has
                    // sets, are hide options offered.
                    if (context.IsHiddenNode(header))
                    {
                        yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                            typeof(UnhideNode), isColumnHeader ? PivotTableText.Label_UnhideColumn : PivotTableText.Label_UnhideRow,
                            70, isColumnHeader ? PivotTableText.Tooltip_UnhideColumn : PivotTableText.Tooltip_UnhideRow);
                    }
                    else if (context.IsHiddenMember(header))
                    {
                        yield return ContextMenuItemBuilder.BuildOptionItem(
                            EventHandlerLocation.Client, typeof(UnhideMember), PivotTableText.Label_UnhideMember, 80,
                            PivotTableText.Tooltip_UnhideMember);
                    }
                    else if ((isColumnHeader ? resource.Query.ColumnsAxis : resource.Query.RowsAxis).Sets.Sets.Any())
                    {
                        if (cubeMember != null)
                        {
                            yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
                                typeof(HideMember), PivotTableText.Label_HideMember, 90, PivotTableText.Tooltip_HideMember);
                        }

                        // Only row or column nodes get hide node. The item may come back disabled,
                        // with a tooltip giving the reason; see HideNode.
                        if (headerNode.IsRowOrColumn())
                        {
                            yield return HideNode(context, isColumnHeader, headerNode);
                        }
                    }
                }
            }

            // Rename is available for every header except a collapsed subtotal, under the same
            // Audit and reporting gates.
            if (!headerNode.IsCollapsedSubtotal() && context.ViewMode == ResourceControlType.Audit && canViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(RenameCell), 
                    PivotTableText.Label_RenameHeader, 100, PivotTableText.Tooltip_RenameHeader);
            }

            // Flip sign needs the sign-flipping switch, the simple view switch off, Audit view,
            // visible reporting options and sign flipping not disabled on the table. It is then
            // offered only on non-summary nodes that have a member.
            if (ResourceSwitch.SignFlipping.Enabled && !PortalSwitch.SimplePivotView.Enabled && context.ViewMode == ResourceControlType.Audit && canViewReportingOptions && !context.PivotTableOptions.HasFlag(PivotTableOptions.DisableSignFlipping))
            {
                if (headerNode.HasMember() && !headerNode.IsSummary())
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(FlipSign), PivotTableText.Label_FlipSign, 110, PivotTableText.Tooltip_FlipSign);
                }
            }
        }


        private static bool LevelHasExpansions(PivotTableSelectionContext context, NodeSelection header)
        {
            return context.ResourceInstance.LevelHasExpansions(header.NodeMember);
        }

        private static PelvazoOptionItemBase HideNode(PivotTableSelectionContext context, bool isColumnHeader, NTreeNode<PartialTupleTreeNodeInfo> headerNode)
        {
                                            
            // Hide node is always returned here, even when hiding is not allowed; in that case it
            // is disabled and its tooltip explains why.
            PelvazoOptionItem hideNode = ContextMenuItemBuilder.BuildOptionItem (EventHandlerLocation.Client,
                                                typeof(HideNode), 
                                                                isColumnHeader ? PivotTableText.Label_HideColumn : PivotTableText.Label_HideRow, 
                                                                20,
                                                                HideNodeTooltip(isColumnHeader, context, headerNode));
                                            
            hideNode.Enabled = IsHideNodeEnabled(context, isColumnHeader, headerNode);
            return hideNode;
        }

        private static string HideNodeTooltip(bool isColumnHeader, PivotTableSelectionContext context, NTreeNode<PartialTupleTreeNodeInfo> headerNode)
        {
            // Reasons are checked in the same order as IsHideNodeEnabled, and the first match
            // wins. Example: an aggregate row on an axis with subtotals shows the aggregate
            // message, not the subtotals one. Keep the two methods in step.
            if (headerNode.IsAggregate())
            {
                return isColumnHeader ? CellSetText.Tooltip_CannotRemoveAggregateColumn : CellSetText.Tooltip_CannotRemoveAggregateRow;
            }
            
            if (headerNode.IsSummary())
            {
                return isColumnHeader ? CellSetText.Tooltip_CannotRemoveSummaryColumn : CellSetText.Tooltip_CannotRemoveSummaryRow;
            }
            
            if (AreSubTotalsAppliedToAxis(context, isColumnHeader))
            {
                return isColumnHeader ? CellSetText.Tooltip_RemoveColumnAndSubTotalsAreIncompatible : CellSetText.Tooltip_RemoveRowAndSubTotalsAreIncompatible;
            }

            if (AreSummariesAppliedToAxisWithMeasures(context, isColumnHeader))
            {
                return isColumnHeader ? CellSetText.Tooltip_RemoveColumnAndSummariesOverMeasuresAreIncompatible : CellSetText.Tooltip_RemoveRowAndSummariesOverMeasuresAreIncompatible;
            }

            return isColumnHeader ? PivotTableText.Tooltip_HideColumn : PivotTableText.Tooltip_HideRow;
        }

        private static bool IsHideNodeEnabled(PivotTableSelectionContext context, bool isColumnHeader, NTreeNode<PartialTupleTreeNodeInfo> headerNode)
        {
            // Hiding is refused for aggregate or summary nodes, when the header's axis includes
            // subtotals, or when summaries are applied to that axis together with measures.
            return !(headerNode.IsAggregate() || headerNode.IsSummary() ||
                     AreSubTotalsAppliedToAxis(context, isColumnHeader) ||
                     AreSummariesAppliedToAxisWithMeasures(context, isColumnHeader));
        }

        private static bool AreSubTotalsAppliedToAxis(PivotTableSelectionContext context, bool isColumnHeader)
        {
            return HeaderAxis(context, isColumnHeader).IncludeSubtotals;
        }

        private static bool AreSummariesAppliedToAxisWithMeasures(PivotTableSelectionContext context, bool isColumnHeader)
        {
            return AnalysisQuery.AreSummariesAppliedToAxisWithMeasures(HeaderAxis(context, isColumnHeader));
        }

        /// <summary>
        ///  Retrieve the axis from the header's tree
        /// </summary>
        private static Axis HeaderAxis(PivotTableSelectionContext context, bool isColumnHeader)
        {
            // Column headers map to the columns axis and every other header to the rows axis.
            return isColumnHeader ? context.ResourceInstance.Query.ColumnsAxis : context.ResourceInstance.Query.RowsAxis;
        }

        /// <summary>
        ///  Get items for The Cell context menu
        /// </summary>
        /// <param name="context"></param>
        private static IEnumerable<PelvazoOptionItemBase> GetCellContextItems(PivotTableSelectionContext context)
        {
            // Cells get a single Audit-only item: RenameCell, labelled as annotate cell.
            if (context.ViewMode == ResourceControlType.Audit)
            {
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(RenameCell),
                                       PivotTableText.Label_AnnotateCell, 11, PivotTableText.Tooltip_AnnotateCell);
            }
        }
        private static IEnumerable<PelvazoOptionItemBase> GetPrintDesignItems(PivotTableSelectionContext context)
        {
            // Outside print design mode nothing is returned.
            if(context.IsInPrintDesignMode)
            {
                // Row and column break previews are not shown.
                // Setting rowIndex and colIndex to -1 makes it such that the preview shows neither row nor column indicators.
                var rowIndex = -1;
                // Both indices start at -1 and stay there for any selection other than a single
                // header or a single cell.
                var colIndex = -1;


                // The preview indices are positions within the stored break lists; a value above
                // -1 means a break already exists at the chosen index.
                var previewRowIndex = -1;
                var previewColIndex = -1;

                // instead of the selection context being nodes and headers, give the cellSelect context so that users can set breaks
                // by selecting cells instead of relying on node and header selections
                if(context.Selections.Headers.IsSingular())
                {
                    var headerSelection = context.Selections.Headers.Single();
                    var absoluteIndex = context.GetMaxRowOrColumnIndex(headerSelection);

                    if(headerSelection.Tree == SnapshotTree.Rows)
                    {
                        rowIndex = absoluteIndex;
                        previewRowIndex = context.ResourceInstance.PrintDesign.PaginationInfo.RowBreakIndex.IndexOf(absoluteIndex);
                    }
                    else if (headerSelection.Tree == SnapshotTree.Columns)
                    {
                        colIndex = absoluteIndex;
                        previewColIndex = context.ResourceInstance.PrintDesign.PaginationInfo.ColumnBreakIndex.IndexOf(absoluteIndex);
                    }
                }
                else if(context.Selections.Cells.IsSingular())
                {
                    var cellSelection = context.Selections.Cells.Single();

                    // For a single cell, Node2 gives the row index and Node1 the column index, and
                    // both break lists are searched.
                    rowIndex = context.GetMaxRowOrColumnIndex(cellSelection.Node2);
                    colIndex = context.GetMaxRowOrColumnIndex(cellSelection.Node1);

                    previewRowIndex = context.ResourceInstance.PrintDesign.PaginationInfo.RowBreakIndex.IndexOf(rowIndex);
                    previewColIndex = context.ResourceInstance.PrintDesign.PaginationInfo.ColumnBreakIndex.IndexOf(colIndex);
                }


                // An existing break at either index offers remove; otherwise insert is offered
                // only if the print design accepts a break at these indices. Both carry the cell
                // position serialized with LegacyToJson.
                if(previewColIndex > -1 || previewRowIndex > -1)
                {
                    yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(RemovePageBreak), CellSetText.Label_RemovePageBreak, 40, CellSetText.Tooltip_RemovePageBreak,
                        new CellPosition(rowIndex, colIndex).LegacyToJson());
                }
                else 
                {
                    if(context.ResourceInstance.PrintDesign.CanInsertPageBreaks(rowIndex, colIndex))
                    {
                        yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(InsertPageBreak), CellSetText.Label_InsertPageBreak, 40, CellSetText.Tooltip_InsertPageBreak, 
                            new CellPosition(rowIndex, colIndex).LegacyToJson());
                    }
                }
                // Reset page breaks is always offered in print design mode, whatever the
                // selection.
                yield return ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(ResetPageBreaks), CellSetText.Label_ResetPageBreaks, 41, CellSetText.Tooltip_ResetPageBreaks);
            }
        }

        /// <summary>
        /// Static, so one provider is shared by all instances and handed to the cell formatting
        /// helper. It defaults to a NullFontProvider until something assigns another.
        /// </summary>
        public static Helpers.IFontProvider FontProvider { get; set; } = new NullFontProvider();
    }
}
