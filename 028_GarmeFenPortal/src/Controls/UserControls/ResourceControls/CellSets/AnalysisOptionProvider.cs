/*
 * Builds the ribbon items for an analysis cell set by extending the base cell set option provider.
 * It appends a row summaries drop-down to the base summary menus, adds a column subtotal toggle to
 * the base column summaries menu, adds a cell calculations toggle to the view tab, and adds sign
 * flipping, drill-through, transpose, aggregate position, drill and axis filter items to the data
 * tab. Which items appear depends on the simple pivot view switch, the reporting-option, edit and
 * explore permissions, and whether the profile uses the new UI. Checked states are read from the
 * current query and resource each time an item is built, so a rebuilt ribbon reflects the query as
 * it stands then. Security checks go through the injected security service with the current user
 * and are not cached.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Data.AggregatePositions;
using GarmeFen.Portal.OptionItemTypes.Data.ColumnFilters;
using GarmeFen.Portal.OptionItemTypes.Data.RowFilters;
using GarmeFen.Portal.OptionItemTypes.Data.RowSummaries;
using GarmeFen.Portal.OptionItemTypes.View;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using Pelvazo.XpressionGrid;
using AggregatePosition = Pelvazo.XpressionGrid.AggregatePosition;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    /// <summary>
    /// Analysis ribbon
    /// </summary>
    public class AnalysisOptionProvider : CellSetOptionProvider
    {
        /// <summary>
        /// Setting read by CanCreateDefaultDrillThrough: when its Value is false the drill-through
        /// button is allowed without further checks; when true the user must also be able to design
        /// drill-through cell sets.
        /// </summary>
        private readonly PreventConsumerDefaultDrillThrough _preventConsumerDefaultDrillThrough;
        /// <summary>
        /// Used for both the explore check behind the drill buttons and the design check behind the
        /// drill-through button.
        /// </summary>
        private readonly ISecurityService _securityService;
        /// <summary>
        /// Supplies the user passed to the explore check; it is read on each check rather than
        /// captured once.
        /// </summary>
        private readonly IUserProvider _user;

        /// <summary>
        /// Kept here as well as passed to the base so this class's members can choose between the
        /// new UI and the old UI layout for each item.
        /// </summary>
        private readonly IOrganizationScopedProfile _profile;

        /// <summary>
        /// Analysis Ribbon
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="preventConsumerDefaultDrillThrough"></param>
        /// <param name="securityService"></param>
        /// <param name="user"></param>
        /// <param name="urlResolver"></param>
        /// <param name="viewState"></param>
        /// <param name="profile"></param>
        /// <param name="copilotAccess"></param>
        public AnalysisOptionProvider(CellSetResource resource,
            PreventConsumerDefaultDrillThrough preventConsumerDefaultDrillThrough, ISecurityService securityService,
            IUserProvider user, IUrlResolver urlResolver, IViewState viewState,
            IOrganizationScopedProfile profile, ICopilotAccessLevels copilotAccess)
            : base(resource, urlResolver, viewState, profile, copilotAccess)
        {
            // Only the dependencies used by this class's own members are stored; the others go to
            // the base constructor.
            _preventConsumerDefaultDrillThrough = preventConsumerDefaultDrillThrough;
            _securityService = securityService;
            _user = user;
            _profile = profile;
        }

        /// <summary>
        /// Add a row summaries menu to the ribbon
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PelvazoOptionItemBase> SummaryMenus()
        {
            // RowSummariesMenu is called as the argument to Append, so the menu is built as soon
            // as SummaryMenus is called, even though Append itself only yields it after all the
            // base items.
            return base.SummaryMenus().Append(RowSummariesMenu());
        }

        private RibbonItem RowSummariesMenu()
        {
            // Multi-select drop-down because several row summaries can be on together. In the new
            // UI it shows a label, sorts at 43 and sits in the rows and columns group; in the old
            // UI it has no label, sorts at 44 and sits in the summary group.
            var menu = new DropDown
            {
                Name = typeof(RowSummary),
                Text = _profile.IsUsingNewUI() ? CellSetText.Label_RowSummaries : null,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_RowSummary_svg,
                SortOrder = _profile.IsUsingNewUI() ? 43 : 44,
                Group = _profile.IsUsingNewUI() ? CellSetText.Group_RowsAndColumns : CellSetText.Group_Summary,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                ToolTip = CellSetText.Tooltip_RowSummaries,
                RichTooltip = new RichTooltip(CellSetText.Tooltip_RowSummaries_Title, CellSetText.Tooltip_RowSummaries,
                    "T_Analysis_RowSummaries"),
                Enabled = true,
                SingleSelect = false,
                Accelerator = "s r"
            };

            // Each summary toggle is checked when the matching summary template is applied on the
            // X axis of the current query; the toggles are client-handled, so the click is dealt
            // with in the browser.
            RibbonItem rowAverage = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(Average),
                Size = OptionItemSize.VerySmall,
                SortOrder = 10, // Middle.
                Text = CellSetText.Label_RowAverage,
                ToolTip = CellSetText.Tooltip_RowAverage,
                Enabled = true,
                Checked = Query.IsSummaryTemplateApplied(AxisIndex.XAxis, SystemResources.SummaryAverage)
            };
            // Average, maximum, minimum and total all share sort order 10, so their order among
            // themselves follows whatever tie rule the ribbon uses.
            menu.Items.Add(rowAverage);

            RibbonItem rowMaximum = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(Maximum),
                Size = OptionItemSize.VerySmall,
                SortOrder = 10, // Middle.
                Text = CellSetText.Label_RowMaximum,
                ToolTip = CellSetText.Tooltip_RowMaximum,
                Enabled = true,
                Checked = Query.IsSummaryTemplateApplied(AxisIndex.XAxis, SystemResources.SummaryMaximum)
            };
            menu.Items.Add(rowMaximum);

            RibbonItem rowMinimum = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(Minimum),
                Size = OptionItemSize.VerySmall,
                SortOrder = 10, // Middle.
                Text = CellSetText.Label_RowMinimum,
                ToolTip = CellSetText.Tooltip_RowMinimum,
                Enabled = true,
                Checked = Query.IsSummaryTemplateApplied(AxisIndex.XAxis, SystemResources.SummaryMinimum)
            };
            menu.Items.Add(rowMinimum);

            // Total and subtotal both depend on the SummaryTotal template and differ only by
            // IsSubtotalApplied. With the template and subtotals applied, only subtotal is
            // checked; with the template and no subtotals, only total is checked; with no
            // template, neither is checked.
            RibbonItem rowTotal = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(Total),
                Size = OptionItemSize.VerySmall,
                SortOrder = 10, // Middle.
                Text = CellSetText.Label_RowSum,
                ToolTip = CellSetText.Tooltip_RowSum,
                Enabled = true,
                Checked =
                    Query.IsSummaryTemplateApplied(AxisIndex.XAxis, SystemResources.SummaryTotal) && !Query.IsSubtotalApplied(AxisIndex.XAxis)
            };
            menu.Items.Add(rowTotal);

            // Sort order 15 places subtotal after the four toggles at 10.
            RibbonItem rowSubtotal = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(OptionItemTypes.Data.RowSummaries.Subtotal),
                Size = OptionItemSize.VerySmall,
                SortOrder = 15, // Last
                Text = CellSetText.Label_RowSubtotal,
                ToolTip = CellSetText.Tooltip_RowSubtotal,
                Enabled = true,
                Checked =
                    Query.IsSummaryTemplateApplied(AxisIndex.XAxis, SystemResources.SummaryTotal) && Query.IsSubtotalApplied(AxisIndex.XAxis)
            };
            menu.Items.Add(rowSubtotal);

            return menu;
        }

        /// <summary>
        /// Analysis uses both subtotals and totals
        /// </summary>
        /// <returns></returns>
        protected override RibbonItem ColumnSummariesMenu()
        {
            // The base menu is built first and the subtotal item is added to its item list, so the
            // base items and their order are kept as the base produces them.
            var ribbonMenu = base.ColumnSummariesMenu();
            // Mirrors the row subtotal toggle on the Y axis: checked only when the SummaryTotal
            // template is applied on the Y axis with subtotals on.
            RibbonItem columnSubtotal = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(OptionItemTypes.Data.ColumnSummaries.Subtotal),
                Size = OptionItemSize.VerySmall,
                SortOrder = 15, // Last
                Text = CellSetText.Label_ColumnSubtotal,
                ToolTip = CellSetText.Tooltip_ColumnSubtotal,
                Enabled = true,
                Checked =
                    Query.IsSummaryTemplateApplied(AxisIndex.YAxis, SystemResources.SummaryTotal) && Query.IsSubtotalApplied(AxisIndex.YAxis)
            };
            ribbonMenu.Items.Add(columnSubtotal);

            return ribbonMenu;
        }

        /// <summary>
        /// View tab with the cell calculations toggle added
        /// </summary>
        /// <returns></returns>
        protected override RibbonItem ViewTab()
        {
            // AddRange drives the iterator below, so when its conditions fail the view tab comes
            // back exactly as the base built it.
            RibbonItem viewTab = base.ViewTab();
            viewTab.Items.AddRange(ToggleCellCalculations());
            return viewTab;
        }

        private IEnumerable<ToggleRibbonButton> ToggleCellCalculations()
        {
            // Three conditions must hold together: the tab is not in print design mode, the user
            // can view reporting options, and the simple pivot view switch is off.
            if (QueryPlaceholderEnabled && CanViewReportingOptions && !PortalSwitch.SimplePivotView.Enabled)
            {
                // Client-handled toggle; its group follows the UI mode, data in the new UI and
                // show in the old.
                yield return new ToggleRibbonButton(EventHandlerLocation.Client)
                {
                    Name = typeof(CellCalculations),
                    SortOrder = 24, // Halfway between row/column filters.
                    Group = _profile.IsUsingNewUI() ? UserControlText.Group_Data : UserControlText.Group_Show,
                    Text = PivotTableText.Label_CellCalculations,
                    ToolTip = PivotTableText.Tooltip_CellCalculations,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_CellCalculations_svg,
                    Accelerator = "c f"
                };
            }
        }

        /// <summary>
        /// True whenever the resource is not in print design mode; it is re-evaluated on each
        /// access.
        /// </summary>
        private bool QueryPlaceholderEnabled => !IsInPrintDesignMode;

        /// <summary>
        /// Data tab contains additional drillthrough and aggregate options
        /// </summary>
        /// <returns></returns>
        protected override RibbonItem DataTab()
        {
            // Builds the base data tab first, then adds analysis-specific items to its item list.
            var dataTab = base.DataTab();

            // With the simple pivot view switch on, everything in this block is skipped: sign
            // flipping, default drill-through, transpose, aggregate position, drill-through and
            // drill buttons. The filter drop-downs after it are still added when the user can
            // edit.
            if (!PortalSwitch.SimplePivotView.Enabled)
            {

                // Reporting-option rights gate the edit-only items and both aggregate position
                // layouts, but not the drill-through or drill buttons further down.
                if (CanViewReportingOptions)
                {
                    // Edit rights are needed for sign flipping, default drill-through and
                    // transpose.
                    if (CanEdit)
                    {
                        // Sign flipping also needs its resource switch, and is added without a
                        // Checked state as a plain client-handled action.
                        if (ResourceSwitch.SignFlipping.Enabled)
                        {
                            dataTab.Items.Add(new RibbonItem(EventHandlerLocation.Client)
                            {
                                Name = typeof(RemoveSignFlipping),
                                Text = CellSetText.Label_RemoveSignFlipping,
                                RichTooltip = new RichTooltip(CellSetText.Label_RemoveSignFlipping, CellSetText.Tooltip_RemoveSignFlipping,
                                    "T_Analysis_RemoveSignFlipping"),
                                Group = UserControlText.Group_Data,
                                SortOrder = 43,
                                IconName = IconNames.RemoveSignFlip
                            });

                        }

                        // The default drill-through toggle exists only in the new UI. Its Checked
                        // state comes from AnalysisResource, a cast that requires Resource to be
                        // an Analysis at this point.
                        if (Profile.IsUsingNewUI())
                        {
                            // Server-handled toggle, so switching it is processed on the server
                            // rather than in the browser.
                            var defaultDetailReportDrillThrough = new ToggleRibbonButton(EventHandlerLocation.Server)
                            {
                                Name = typeof(DefaultDetailReportDrillThrough),
                                Text = ResourceControlText.Label_DefaultDetailReportDrillThrough,
                                ToolTip = ResourceControlText.Tooltip_DefaultDetailReportDrillThrough,
                                RichTooltip = new RichTooltip(ResourceControlText.Tooltip_DefaultDetailReportDrillThrough_Title,
                                    ResourceControlText.Tooltip_DefaultDetailReportDrillThrough, "T_Analysis_DefaultDrillThrough"),
                                Group = UserControlText.Group_Data,
                                SortOrder = 44, // Last
                                Checked = AnalysisResource.DefaultDetailReportDrillThrough,
                                IconName = IconNames.Drillthrough
                            };
                            dataTab.Items.Add(defaultDetailReportDrillThrough);
                        }

                        // Transpose is added in both UI modes and is server-handled; only its
                        // group changes, rows and columns in the new UI and axes in the old.
                        var transpose = new RibbonItem(EventHandlerLocation.Server)
                        {
                            Name = typeof(Transpose),
                            SortOrder = 39,
                            Group = _profile.IsUsingNewUI() ? CellSetText.Group_RowsAndColumns : CellSetText.Group_Axes,
                            Text = CellSetText.Label_Transpose,
                            ToolTip = CellSetText.Tooltip_Transpose,
                            RichTooltip = new RichTooltip(CellSetText.Label_Transpose, CellSetText.Tooltip_Transpose, "T_Analysis_Transpose"),
                            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_Transpose_svg,
                            Enabled = true,
                            Accelerator = "x"
                        };
                        dataTab.Items.Add(transpose);
                    }

                    // The new UI gets one single-select drop-down with three positions; the old UI
                    // gets two separate buttons for first and last and has no item for the default
                    // position.
                    if (_profile.IsUsingNewUI())
                    {
                        // The drop-down has no handler location of its own; its three child items
                        // are client-handled and carry the chosen position.
                        var aggregatePosition = new DropDown(EventHandlerLocation.None)
                        {
                            Name = typeof(OptionItemTypes.Data.AggregatePosition),
                            SortOrder = 50, // Near start of group.
                            Group = CellSetText.Group_RowsAndColumns,
                            Size = OptionItemSize.Small,
                            Row = RibbonItemRow.Top,
                            ImageContentPath =
                                PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ParentLast_svg,
                            ToolTip = CellSetText.Tooltip_PositionAggregate,
                            RichTooltip = new RichTooltip(CellSetText.Tooltip_PositionAggregate_Title, CellSetText.Tooltip_PositionAggregate,
                                "T_Analysis_AggregatePosition"),
                            Enabled = true,
                            SingleSelect = true,
                            Accelerator = "f c"
                        };
                        // Each child's Value is the enum member name from ToString, and it is
                        // checked when the resource's current AggregatePosition equals that
                        // member, so exactly one of the three children is checked.
                        aggregatePosition.Items.Add(new RibbonItem(EventHandlerLocation.Client)
                        {
                            Name = typeof(Default),
                            Text = CellSetText.Label_AggregateDefault,
                            Size = OptionItemSize.Small,
                            ToolTip = CellSetText.Tooltip_AggregateDefault,
                            RichTooltip = new RichTooltip(CellSetText.Label_AggregateDefault, CellSetText.Tooltip_AggregateDefault, "T_Analysis_Aggregate_Default"),
                            Value = AggregatePosition.Default.ToString(),
                            Checked = Resource.AggregatePosition == AggregatePosition.Default
                        });
                        aggregatePosition.Items.Add(new RibbonItem(EventHandlerLocation.Client)
                        {
                            Name = typeof(OptionItemTypes.Data.AggregatePositions.AggregateFirst),
                            Text = CellSetText.Label_AggregateFirst,
                            Size = OptionItemSize.Small,
                            ToolTip = CellSetText.Tooltip_AggregateFirst,
                            RichTooltip = new RichTooltip(CellSetText.Label_AggregateFirst, CellSetText.Tooltip_AggregateFirst, "T_Analysis_Aggregate_First"),
                            Value = AggregatePosition.First.ToString(),
                            Checked = Resource.AggregatePosition == AggregatePosition.First
                        });
                        aggregatePosition.Items.Add(new RibbonItem(EventHandlerLocation.Client)
                        {
                            Name = typeof(OptionItemTypes.Data.AggregatePositions.AggregateLast),
                            Text = CellSetText.Label_AggregateLast,
                            Size = OptionItemSize.Small,
                            ToolTip = CellSetText.Tooltip_AggregateLast,
                            RichTooltip = new RichTooltip(CellSetText.Label_AggregateLast, CellSetText.Tooltip_AggregateLast, "T_Analysis_Aggregate_Last"),
                            Value = AggregatePosition.Last.ToString(),
                            Checked = Resource.AggregatePosition == AggregatePosition.Last
                        });
                        dataTab.Items.Add(aggregatePosition);
                    }
                    else
                    {
                        // In the old UI, when the resource's position is Default, neither the
                        // first button nor the last button is checked.
                        var aggregateFirst = new RibbonItem(EventHandlerLocation.Client)
                        {
                            Name = typeof(OptionItemTypes.Data.AggregateFirst),
                            SortOrder = 50,
                            Group = CellSetText.Group_Summary,
                            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ParentFirst_svg,
                            ToolTip = CellSetText.Tooltip_AggregateFirst,
                            Size = OptionItemSize.Small,
                            Row = RibbonItemRow.Top,
                            Checked = Resource.AggregatePosition == AggregatePosition.First,
                            Accelerator = "p f"
                        };
                        dataTab.Items.Add(aggregateFirst);

                        // Sort order 51 and the bottom row place this button beneath the first
                        // button at 50 on the top row.
                        var aggregateLast = new RibbonItem(EventHandlerLocation.Client)
                        {
                            Name = typeof(OptionItemTypes.Data.AggregateLast),
                            SortOrder = 51,
                            Group = CellSetText.Group_Summary,
                            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ParentLast_svg,
                            ToolTip = CellSetText.Tooltip_AggregateLast,
                            Size = OptionItemSize.Small,
                            Row = RibbonItemRow.Bottom,
                            Checked = Resource.AggregatePosition == AggregatePosition.Last,
                            Accelerator = "p l"
                        };
                        dataTab.Items.Add(aggregateLast);
                    }
                }

                // Drill-through appears only in the old UI, and only when the user can explore the
                // resource and CanCreateDefaultDrillThrough holds.
                if (ShowDrillThroughRibbonButton
                    && !_profile.IsUsingNewUI())
                {
                    // Constructed with the server location, then HandledOn is set to client; it
                    // starts disabled.
                    var drillThrough = new RibbonItem(EventHandlerLocation.Server)
                    {
                        Name = typeof(OptionItemTypes.Data.DrillThrough),
                        HandledOn = EventHandlerLocation.Client,
                        SortOrder = 32,
                        Group = UserControlText.Group_Navigation,
                        Text = CellSetText.Label_DrillThrough,
                        ToolTip = CellSetText.Tooltip_DrillThrough,
                        ImageContentPath = PortalContent.Images_Sprited_drillthrough_svg,
                        Enabled = false,
                        Accelerator = "t"
                    };
                    dataTab.Items.Add(drillThrough);
                }

                // Drill up and down are added only in the old UI and only when the user can
                // explore; this evaluates the explore check again through the security service.
                if (ShowDrills
                    && !_profile.IsUsingNewUI())
                {
                    dataTab.Items.Add(DrillUp());
                    dataTab.Items.Add(DrillDown());
                }
            }
            // The filter drop-downs need only edit rights and sit outside the simple pivot view
            // check, so they appear even when that switch is on.
            if (CanEdit)
            {

                // Single-select, so only one column filter state can be chosen. Its sort order
                // swaps with the row filter by UI mode: column 46 and row 47 in the old UI, row 46
                // and column 47 in the new UI.
                RibbonItem columnFilter = new DropDown
                {
                    Name = typeof(OptionItemTypes.Data.ColumnFilter),
                    SortOrder = _profile.IsUsingNewUI() ? 47 : 46,
                    ImageContentPath =
                           PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ColumnFilter_svg,
                    Group = _profile.IsUsingNewUI() ? CellSetText.Group_RowsAndColumns : CellSetText.Group_Summary,
                    Size = OptionItemSize.Small,
                    Row = RibbonItemRow.Top,
                    ToolTip = CellSetText.Tooltip_ColumnFilter,
                    RichTooltip = new RichTooltip(CellSetText.Tooltip_ColumnFilter_Title, CellSetText.Tooltip_ColumnFilter,
                        "T_Analysis_ColumnFilters"),
                    Enabled = true,
                    SingleSelect = true,
                    Accelerator = "f c"
                };
                dataTab.Items.Add(columnFilter);

                // The three column filter items are checked by comparing GetAxisFilter on the X
                // axis with their state; since that method returns one value, exactly one of them
                // is checked. Each is server-handled.
                RibbonItem columnNoFilter = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Data.ColumnFilters.None),
                    SortOrder = 10, // Middle
                    Text = CellSetText.Label_NoColumnFilter,
                    ToolTip = CellSetText.Tooltip_NoColumnFilter,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                    Checked = GetAxisFilter(Query, AxisIndex.XAxis) == AxisFilter.NoFilter
                };
                columnFilter.Items.Add(columnNoFilter);

                // Sort order 15 keeps the empty filter between no filter at 10 and empty-or-zero
                // at 20.
                RibbonItem columnFilterEmpty = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Data.ColumnFilters.Empty),
                    SortOrder = 15,
                    Text = CellSetText.Label_ColumnFilterEmpty,
                    ToolTip = CellSetText.Tooltip_ColumnFilterEmpty,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                    Checked = GetAxisFilter(Query, AxisIndex.XAxis) == AxisFilter.FilterEmpty
                };
                columnFilter.Items.Add(columnFilterEmpty);

                RibbonItem columnFilterEmptyOrZero = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Data.ColumnFilters.EmptyZero),
                    SortOrder = 20, // Last
                    Text = CellSetText.Label_ColumnFilterEmptyOrZero,
                    ToolTip = CellSetText.Tooltip_ColumnFilterEmptyOrZero,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                    Checked = GetAxisFilter(Query, AxisIndex.XAxis) == AxisFilter.FilterEmptyOrZero
                };
                columnFilter.Items.Add(columnFilterEmptyOrZero);

                // Same layout as the column filter, but on the bottom row and driven by the Y
                // axis.
                RibbonItem rowFilter = new DropDown
                {
                    Name = typeof(OptionItemTypes.Data.RowFilter),
                    SortOrder = _profile.IsUsingNewUI() ? 46 : 47,
                    ImageContentPath =
                           PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_RowFilter_svg,
                    Group = _profile.IsUsingNewUI() ? CellSetText.Group_RowsAndColumns : CellSetText.Group_Summary,
                    Size = OptionItemSize.Small,
                    Row = RibbonItemRow.Bottom,
                    ToolTip = CellSetText.Tooltip_RowFilter,
                    RichTooltip = new RichTooltip(CellSetText.Tooltip_RowFilter_Title, CellSetText.Tooltip_RowFilter,
                        "T_Analysis_RowFilters"),
                    Enabled = true,
                    SingleSelect = true,
                    Accelerator = "f r"
                };
                dataTab.Items.Add(rowFilter);

                // Row filter states come from GetAxisFilter on the Y axis, again giving exactly
                // one checked item.
                RibbonItem rowNoFilter = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Data.RowFilters.None),
                    SortOrder = 10, // Middle
                    Text = CellSetText.Label_NoRowFilter,
                    ToolTip = CellSetText.Tooltip_NoRowFilter,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                    Checked = GetAxisFilter(Query, AxisIndex.YAxis) == AxisFilter.NoFilter
                };
                rowFilter.Items.Add(rowNoFilter);

                RibbonItem rowFilterEmpty = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Data.RowFilters.Empty),
                    SortOrder = 15,
                    Text = CellSetText.Label_RowFilterEmpty,
                    ToolTip = CellSetText.Tooltip_RowFilterEmpty,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                    Checked = GetAxisFilter(Query, AxisIndex.YAxis) == AxisFilter.FilterEmpty
                };
                rowFilter.Items.Add(rowFilterEmpty);

                RibbonItem rowFilterEmptyOrZero = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Data.RowFilters.EmptyZero),
                    SortOrder = 20, // Last
                    Text = CellSetText.Label_RowFilterEmptyOrZero,
                    ToolTip = CellSetText.Tooltip_RowFilterEmptyOrZero,
                    Enabled = true,
                    Size = OptionItemSize.VerySmall,
                    Checked = GetAxisFilter(Query, AxisIndex.YAxis) == AxisFilter.FilterEmptyOrZero
                };
                rowFilter.Items.Add(rowFilterEmptyOrZero);
            }

            return dataTab;
        }

        /// <summary>
        /// In the old UI this sorts at 33 in the navigation group with no label; the shared menu
        /// group ties it to the cell set buttons.
        /// </summary>
        private RibbonItem DrillUp()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(OptionItemTypes.Data.DrillUp),
                SortOrder = _profile.IsUsingNewUI() ? 0 : 33,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Group_Navigation,
                Text = _profile.IsUsingNewUI() ? CellSetText.Label_DrillUp : null,
                ToolTip = CellSetText.Tooltip_DrillUp,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_DrillUp_svg,
                IconName = IconNames.Up,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                Accelerator = "j",
                MenuGroup = CellSetMenuGroup
            };
        }

        /// <summary>
        /// Same shape as DrillUp, but sorts at 34 on the bottom row and is explicitly enabled.
        /// </summary>
        private RibbonItem DrillDown()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(OptionItemTypes.Data.DrillDown),
                SortOrder = _profile.IsUsingNewUI() ? 0 : 34,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Group_Navigation,
                Text = _profile.IsUsingNewUI() ? CellSetText.Label_DrillDown : null,
                ToolTip = CellSetText.Tooltip_DrillDown,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_DrillDown_svg,
                IconName = IconNames.Down,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                Enabled = true,
                Accelerator = "k",
                MenuGroup = CellSetMenuGroup
            };
        }

        /// <summary>
        /// Drills are shown exactly when the user can explore the resource.
        /// </summary>
        private bool ShowDrills => UserCanExplore;

        /// <summary>
        /// Drill-through needs both explore rights and the default drill-through rule to hold.
        /// </summary>
        private bool ShowDrillThroughRibbonButton => UserCanExplore && CanCreateDefaultDrillThrough;

        /// <summary>
        /// Asks the security service on every access using the resource properties and the current
        /// user, with no caching.
        /// </summary>
        private bool UserCanExplore => _securityService.CanExplore(Resource.Properties, _user.User);

        /// <summary>
        /// Direct cast: throws InvalidCastException if Resource is not an Analysis.
        /// </summary>
        private Analysis AnalysisResource => (Analysis)Resource;

        /// <summary>
        /// With the prevent setting off this is always true; with it on, the user must be able to
        /// design drill-through cell sets in the resource's organization.
        /// </summary>
        private bool CanCreateDefaultDrillThrough
        {
            get
            {
                // User without a drill through cellset could just show drills and drill through to the default report which has a drill through (loop), so we hide that button too.
                return !_preventConsumerDefaultDrillThrough.Value ||
                       _securityService.CanDesignType(Resource.Organization, typeof(DrillThroughCellSet));
            }
        }

        /// <summary>
        /// Need the menu group for the analysis resource so that the cellset and analysis buttons disabled as one group when one single block is selected.
        /// </summary>
        private static readonly string CellSetMenuGroup = "cellsetmenu";

        /// <summary>
        /// Reads the filter state of one axis from the templates applied to it, indexing the axis
        /// list by the enum's integer value, so a non-empty list must contain that index.
        /// </summary>
        private static AxisFilter GetAxisFilter(AnalysisQuery analysisQuery, AxisIndex axis)
        {
            // An empty axis list means no filter.
            if (analysisQuery.Axes.Any())
            {
                // The null filter template decides whether any filter is on; a zero filter
                // template alone, without the null filter, still yields NoFilter.
                if (analysisQuery.Axes[(int)axis].TemplateInstances.Exists(
                    t => t.TemplateInstance.TemplateResource.Id == SystemResources.AxisNullFilter))
                {
                    // Both templates present gives empty-or-zero. For example, templates
                    // AxisNullFilter and AxisZeroFilter give FilterEmptyOrZero, AxisNullFilter
                    // alone gives FilterEmpty, and AxisZeroFilter alone gives NoFilter.
                    if (analysisQuery.Axes[(int)axis].TemplateInstances.Exists(t => t.TemplateInstance.TemplateResource.Id == SystemResources.AxisZeroFilter))
                    {
                        return AxisFilter.FilterEmptyOrZero;
                    }
                    return AxisFilter.FilterEmpty;
                }
            }

            return AxisFilter.NoFilter;
        }
    }
}
