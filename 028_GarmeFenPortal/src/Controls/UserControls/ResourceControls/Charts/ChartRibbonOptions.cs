/*
 * Builds the chart editor's ribbon as three tabs: a Chart tab, a Design (appearance) tab and an
 * Axis tab. Each tab is a RibbonItem whose Items are filled from iterator methods that yield
 * option-item descriptors; most descriptors name the command that handles them through
 * CommandTypeName. Control enters at GetItems, which checks the view state and then calls the
 * three Populate methods in order. Each of those concatenates its group methods in a fixed order.
 * Layout inside a tab comes from SortOrder counters local to each group method, plus Row and
 * PanelRow settings. The profile's new-UI flag and several feature switches decide which items
 * exist, their labels and where they sort.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts
{
    using System.Collections.Generic;
    using System.Linq;

    using GarmeFen.Core;
    using GarmeFen.Core.Security;
    using GarmeFen.Portal.ClientControls.Ribbon;
    using GarmeFen.Portal.Controllers;
    using GarmeFen.Portal.Helpers;
    using GarmeFen.Portal.OptionItemTypes;
    using GarmeFen.Portal.OptionItemTypes.Axis;
    using GarmeFen.Portal.OptionItemTypes.Chart;
    using GarmeFen.Portal.OptionItemTypes.ChartDesign;
    using GarmeFen.Portal.OptionItemTypes.Tabs;
    using GarmeFen.Presentation.Charts;
    using GarmeFen.Presentation.Charts.Commands;
    using GarmeFen.Resources;
    using GarmeFen.Resources.Charts;
    using GarmeFen.Resources.Themes;
    using Pelvazo.Olap;
    using Pelvazo.UI.OptionItems;
    using Pelvazo.Web.Core;

    /// <summary>
    /// Keeps three injected dependencies and no other state. Each call to a Populate method, or
    /// each enumeration of GetItems, builds new item objects, so callers never share descriptor
    /// instances between builds.
    /// </summary>
    public class ChartRibbonOptions
    {
        /// <summary>
        /// View state of the chart being edited. It is read for edit permission, print design mode
        /// and visibility, and for the current pivot-formatting flag when the Design tab items are
        /// built.
        /// </summary>
        private IChartViewState editor;

        /// <summary>
        /// Passed unchanged to every ColorButton this class creates: the selection, increase,
        /// decrease, total and label colour buttons.
        /// </summary>
        private IThemeManager themeManager;

        /// <summary>
        /// Queried through IsUsingNewUI many times during one build. It switches tab captions, item
        /// labels, combo widths, the order of number-format items and which tab gets the
        /// minimum-size group. Every call must answer the same way for one build to be consistent.
        /// </summary>
        private IOrganizationScopedProfile profile;

        /// <summary>
        /// Stores the references without null checks. A null view state or profile only surfaces as
        /// a NullReferenceException when a property or build method first touches it.
        /// </summary>
        public ChartRibbonOptions(IChartViewState viewState, IThemeManager themeManager, IOrganizationScopedProfile profile)
        {
            editor = viewState;
            this.themeManager = themeManager;
            this.profile = profile;
        }

        /// <summary>
        /// Mirrors the view state's IsVisible flag. No code in this class reads it.
        /// </summary>
        public bool Advertising => editor.IsVisible;

        /// <summary>
        /// Mirrors the view state's CanEdit flag. GetItems uses it to decide whether any tab is
        /// produced.
        /// </summary>
        public bool CanDesign => editor.CanEdit;

        /// <summary>
        /// An iterator, so the mode and permission checks run when enumeration starts, not when
        /// GetItems is called. Enumerating twice re-checks the state and builds a fresh set of tabs
        /// each time. When the checks pass it yields exactly three tabs, in the order Chart,
        /// Design, Axis, with sort orders 36, 37 and 38.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // Both conditions must hold. While the chart is in print design mode the sequence is
            // empty even for a user who can edit, and a user who cannot edit never gets a tab.
            if (!editor.IsInPrintDesignMode && CanDesign)
            {
                // Each Populate call fully materialises its tab before the next yield, so a
                // consumer that stops after the first tab never builds the Design or Axis items.
                yield return PopulateTabChart();

                yield return PopulateTabDesign();

                yield return PopulateTabAxis();
            }
        }

        /// <summary>
        /// Public so a caller can build the Chart tab alone, without the mode and permission checks
        /// in GetItems. The tab is created with EventHandlerLocation.None because it is only a
        /// container; its children carry their own handlers.
        /// </summary>
        public RibbonItem PopulateTabChart()
        {
            var tab = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Chart),
                SortOrder = 36,
                Text = ChartText.Label_ChartTab,
                Accelerator = "c",
                IconName = IconNames.Chart
            };
            // AddRange walks the lazy Concat chain here, so every group iterator, and every
            // feature switch and profile check inside them, runs at this point.
            tab.Items.AddRange(GetChartTabItems());
            return tab;
        }

        /// <summary>
        /// Group order and sort ranges in this chain: style items 0–3, data items 0–2, small
        /// multiples 1–4, minimum size 20–22 (new UI only), reset 300. Counters restart in each
        /// method, so sort orders are only unique within a group. Worked count: with the old UI and
        /// both switches off this yields 3 + 2 + 4 + 1 = 10 items; with the new UI and both
        /// switches on it yields 4 + 3 + 4 + 3 + 1 = 15.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> GetChartTabItems()
        {
            // The empty collection expression in the conditional gives an empty sequence of the
            // same element type, so the chain keeps one shape whether or not the minimum-size
            // group is included.
            return Enumerable.Empty<PelvazoOptionItemBase>()
                .Concat(ChartStyleItems())
                .Concat(ChartDataItems())
                .Concat(MultiChartOptions())
                .Concat(profile.IsUsingNewUI() ? MinSizeItems(20) : [])
                .Concat(ResetOptionsItem());
        }

        /// <summary>
        /// View group of the Chart tab. It yields the chart type gallery (0), legend placement
        /// gallery (1) and subtitle button (2), then the tree map theme dropdown when its switch is
        /// on.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> ChartStyleItems()
        {
            // Local counter. Postfix increments hand out 0 and then 1; the value 2 is read twice
            // further down.
            var sortOrder = 0;
            // Chart type gallery: single selection, three tiles per row, big size. Its initial
            // image is the bar chart entry of ChartTypeImage, whatever chart type is current.
            // typeof(...).Name gives the same simple class name that nameof gives in the other
            // items.
            yield return new TileMenu
            {
                HandledOn = EventHandlerLocation.Command,
                CommandTypeName = typeof(ChangeChartTypeCommand).Name,
                Name = typeof(OptionItemTypes.Chart.ChartType),
                Text = ChartText.Label_ChangeChartType,
                ToolTip = ChartText.Tooltip_ChangeChartType,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_ChangeChartType_Title,
                                  ChartText.Tooltip_ChangeChartType,
                                  "T_Chart_ChartType"),
                Group = ChartText.Label_View,
                SortOrder = sortOrder++,
                ImageContentPath = ChartAvailableOptions.ChartTypeImage[GarmeFen.Resources.Charts.ChartType.Bar],
                Size = OptionItemSize.Big,
                ItemsPerRow = 3,
                SingleSelect = true,
                Accelerator = "c"
            };
            // Legend placement gallery. Its initial image is looked up in
            // ResourceControlHelper.LegendPlacementImage by the default placement value, not the
            // chart's current placement.
            yield return new TileMenu
            {
                HandledOn = EventHandlerLocation.Command,
                CommandTypeName = nameof(LegendPlacementCommand),
                Name = typeof(Legend),
                Text = ChartText.Label_LegendPlacement,
                ToolTip = ChartText.Tooltip_LegendPlacement,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_Legend,
                                  ChartText.Tooltip_LegendPlacement,
                                  "T_Chart_LegendPlacement"),
                Group = ChartText.Label_View,
                ImageContentPath = ResourceControlHelper.LegendPlacementImage[LegendPlacementDefault.Value],
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big,
                ItemsPerRow = 3,
                SingleSelect = true,
                Accelerator = "l"
            };
            // Handled on the client, so it has no CommandTypeName. It reads the counter without
            // incrementing it, so the subtitle keeps sort order 2.
            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(ChartTitle),
                Text = ChartText.Label_SubTitle,
                ToolTip = ChartText.Tooltip_SubTitle,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_SubTitle_Title,
                                  ChartText.Tooltip_SubTitle,
                                  "T_Chart_SubTitle"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_Title_svg,
                Group = ChartText.Label_View,
                SortOrder = sortOrder,
                Accelerator = "t"
            };

            // With the tree map themes switch off the iterator ends here, after three items.
            if (!PortalSwitch.TreeMapThemes.Enabled)
            {
                yield break;
            }

            // Postfix increment passes the current value 2 and only then bumps the counter, which
            // is not read again. The theme dropdown therefore shares 2 with the subtitle, but it
            // sits in the TreeMap group rather than View.
            yield return CreateTreeMapThemeItem(sortOrder++);
        }

        /// <summary>
        /// Builds the tree map theme dropdown in its own TreeMap group. It starts disabled and sets
        /// no CommandTypeName or event location. Its Text and ToolTip are literal strings rather
        /// than ChartText resources.
        /// </summary>
        private static RibbonItem CreateTreeMapThemeItem(int sortOrder)
        {
            return new DropDown
            {
                Name = typeof(OptionItemTypes.Chart.TreeMapTheme),
                Text = "Theme",
                ToolTip = "Theme",
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_IconTheme_svg,
                Group = ChartText.Label_TreeMap,
                Size = OptionItemSize.Big,
                SortOrder = sortOrder,
                SingleSelect = true,
                Enabled = false
            };
        }

        /// <summary>
        /// Data group of the Chart tab: the select-data toggle (0) and swap-series toggle (1)
        /// always, plus a treat-aggregates-as-totals toggle (2) when waterfall charts are enabled.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> ChartDataItems()
        {
            // Counter restarts at 0 for this group; the order of the yields fixes the order of the
            // buttons.
            var sortOrder = 0;

            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(SelectDataCommand),
                        Name = typeof(SelectData),
                        Text = ChartText.Label_ToggleSelectData,
                        ToolTip = ChartText.Tooltip_ToggleSelectData,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_ToggleSelectData_Title,
                            ChartText.Tooltip_ToggleSelectData,
                            "T_Chart_SelectData"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_SelectData_svg,
                        Group = UserControlText.Group_Data,
                        SortOrder = sortOrder++,
                        Enabled = true,
                        Accelerator = "d"
                    };

            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(SwapSeriesCommand),
                        Name = typeof(SwapSeries),
                        Text = ChartText.Label_SwapSeriesAxis,
                        ToolTip = ChartText.Tooltip_SwapSeriesAxis,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_SwapSeriesAxis_Title,
                            ChartText.Tooltip_SwapSeriesAxis,
                            "T_Chart_SwapSeries"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_SwapSeriesAxis_svg,
                        Group = UserControlText.Group_Data,
                        SortOrder = sortOrder++,
                        Enabled = true,
                        Accelerator = "s"
                    };
            // The same WaterfallCharts switch gates ColorCodingItems on the Design tab. Turning it
            // on or off adds or removes the totals toggle and the three colour-coding buttons
            // together.
            if (ResourceSwitch.WaterfallCharts.Enabled)
            {
                // The command name is a string literal, not nameof, so it must be kept in step
                // with the command's type name by hand. Unlike the two toggles above it sets no
                // Enabled value, and it carries both an ImageContentPath and an IconName.
                yield return new ToggleRibbonButton(EventHandlerLocation.Command)
                {
                    CommandTypeName = "TreatAggregatesAsTotalsCommand",
                    Name = typeof(TreatAggregatesAsTotals),
                    Text = ChartText.Label_TreatAggregatesAsTotals,
                    ToolTip = ChartText.Tooltip_TreatAggregatesAsTotals,
                    RichTooltip = new RichTooltip(
                        ChartText.Tooltip_TreatAggregatesAsTotals_Title,
                        ChartText.Tooltip_TreatAggregatesAsTotals,
                        "T_Chart_SubtotalsAsTotals"),
                    ImageContentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Sum_svg,
                    Group = UserControlText.Group_Data,
                    SortOrder = sortOrder++,
                    IconName = IconNames.Sigma
                };
            }
        }

        /// <summary>
        /// Small-multiples group. The counter starts at 1, giving horizontal 1, vertical 2, columns
        /// 3 and rows 4. It is declared as IEnumerable&lt;RibbonItem&gt; yet joins a
        /// PelvazoOptionItemBase chain through IEnumerable covariance.
        /// </summary>
        private static IEnumerable<RibbonItem> MultiChartOptions()
        {
            var sortOrder = 1;
            // The horizontal and vertical repeat toggles are small items in the Top and Bottom
            // rows, so they stack in one column. Both open the same help topic as the two spin
            // edits below.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(ToggleRepeatXCommand),
                        Name = typeof(ToggleRepeatX),
                        Text = ChartText.Label_Horizontal,
                        ToolTip = ChartText.Tooltip_RepeatX,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_RepeatX_Title,
                            ChartText.Tooltip_RepeatX_Content,
                            "T_Chart_SmallMultiples"),
                        Group = ChartText.Group_Multiples,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Top,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_SmallMultiplesHorizontal_svg,
                        SortOrder = sortOrder++,
                        Accelerator = "m h"
                    };

            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(ToggleRepeatYCommand),
                        Name = typeof(ToggleRepeatY),
                        Text = ChartText.Label_Vertical,
                        ToolTip = ChartText.Tooltip_RepeatY,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_RepeatY_Title,
                            ChartText.Tooltip_RepeatY_Content,
                            "T_Chart_SmallMultiples"),
                        Group = ChartText.Group_Multiples,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Bottom,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_SmallMultiplesVertical_svg,
                        SortOrder = sortOrder++,
                        Accelerator = "m v"
                    };

            // Shared PanelRow key. The column and row spin edits both use it with PanelRowFlex 1,
            // so they share one panel row in equal parts.
            var multiplesRow = "multiples";
            // The column count is bounded to 1–8, and the row count below to 1–6. Both spin edits
            // start disabled and are right-aligned, in the Top and Bottom rows respectively.
            yield return new ActionAutoSpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(ChangeMultiChartColumnCountCommand),
                Name = typeof(MultiChartColumnCount),
                Text = ChartText.Label_Columns,
                ToolTip = ChartText.Tooltip_NumColumns,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_NumColumns_Title,
                                  ChartText.Tooltip_NumColumns_Content,
                                  "T_Chart_SmallMultiples"),
                Group = ChartText.Group_Multiples,
                Minimum = 1,
                Maximum = 8,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                SortOrder = sortOrder++,
                RightAlign = true,
                Enabled = false,
                Accelerator = "m c",
                PanelRow = multiplesRow,
                PanelRowFlex = 1
            };
            yield return new ActionAutoSpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(ChangeMultiChartRowCountCommand),
                Name = typeof(MultiChartRowCount),
                Text = ChartText.Label_Rows,
                ToolTip = ChartText.Tooltip_NumRows,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_NumRows_Title,
                                  ChartText.Tooltip_NumRows_Content,
                                  "T_Chart_SmallMultiples"),
                Group = ChartText.Group_Multiples,
                Minimum = 1,
                Maximum = 6,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                SortOrder = sortOrder++,
                RightAlign = true,
                Enabled = false,
                Accelerator = "m r",
                PanelRow = multiplesRow,
                PanelRowFlex = 1
            };
        }

        /// <summary>
        /// Restore-defaults button for the Chart tab.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> ResetOptionsItem()
        {
            // Fixed at 300, above every other sort order the Chart tab produces (the next highest
            // is 22 from the minimum-size group).
            const int SortOrder = 300;

            // Runs through ChartResetOptionsCommand. Its image is the same reset image used by the
            // Axis tab's reset button.
            yield return new RibbonItem(EventHandlerLocation.Command)
            {
                CommandTypeName = typeof(ChartResetOptionsCommand).Name,
                Name = typeof(ResetOptions),
                Text = ChartText.Label_RestoreDefaults,
                ToolTip = ChartText.Tooltip_RestoreDefaults,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_RestoreDefaults_Title,
                                  ChartText.Tooltip_RestoreDefaults_Content,
                                  "T_Chart_ResetOptions"),
                Size = OptionItemSize.Big,
                ImageContentPath = PortalContent.Pages_Images_Reset_svg,
                Group = ChartText.Label_Default,
                SortOrder = SortOrder,
                Accelerator = "z"
            };
        }

        /// <summary>
        /// Sort order 37 places the Design tab between Chart (36) and Axis (38). The new UI
        /// captions it as chart appearance; the old UI captions it as design.
        /// </summary>
        public RibbonItem PopulateTabDesign()
        {
            var tab = new RibbonItem(EventHandlerLocation.None) { Name = typeof(Design), SortOrder = 37 };
            tab.Text = profile.IsUsingNewUI() ? ChartText.Label_ChartAppearanceTab : ChartText.Label_DesignTab;
            tab.Accelerator = "e";
            tab.IconName = IconNames.SquareFoot;
            // DesignTabItems materialises its items eagerly, so the Checked state of the
            // pivot-formatting toggle is read from the view state during this call.
            tab.Items.AddRange(DesignTabItems());
            return tab;
        }

        /// <summary>
        /// Both branches spread the Concat chain into a collection, so every group method runs when
        /// DesignTabItems is called. Old UI sort ranges: axes 10–17, appearance 300–307, colour
        /// coding 340–342, minimum size 350–352, labels 400–404. New UI: appearance 300–307, axes
        /// 320–327, colour coding 340–342, labels 400–404. In the new UI the minimum-size group
        /// moves to the Chart tab at 20–22.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> DesignTabItems()
        {
            // Only the starting sort order passed to AxisAppearanceOptions and the presence of
            // MinSizeItems differ between the branches, besides the order of concatenation.
            if (!profile.IsUsingNewUI())
                return [
                    .. Enumerable.Empty<PelvazoOptionItemBase>()
                        .Concat(AxisAppearanceOptions(10))
                        .Concat(AppearanceItems())
                        .Concat(ColorCodingItems())
                        .Concat(MinSizeItems(350))
                        .Concat(LabelItems())
                ];
            else
            {
                // Cut out MinSizeItems (350)
                return [
                    .. Enumerable.Empty<PelvazoOptionItemBase>()
                        .Concat(AppearanceItems())
                        .Concat(AxisAppearanceOptions(320))
                        .Concat(ColorCodingItems())
                        .Concat(LabelItems())
                ];
            }
        }

        /// <summary>
        /// Sort order 38 makes this the last of the three chart tabs. Its accelerator is the
        /// two-key sequence "a f", and its caption depends on the new-UI flag.
        /// </summary>
        public RibbonItem PopulateTabAxis()
        {
            var tab = new RibbonItem(EventHandlerLocation.None) { Name = typeof(Axis), SortOrder = 38 };
            tab.Text = profile.IsUsingNewUI() ? ChartText.Label_ChartAxesTab : ChartText.Label_Axes;
            tab.Accelerator = "a f";
            tab.IconName = IconNames.AxisArrow;
            tab.Items.AddRange(AxisTabItems());
            return tab;
        }

        private IEnumerable<PelvazoOptionItemBase> AxisTabItems()
        {
            // Concat onto an empty sequence adds nothing, so this is the AxisItems sequence
            // itself. The instance field is passed in because AxisItems is static.
            return Enumerable.Empty<PelvazoOptionItemBase>().Concat(AxisItems(profile));
        }

        /// <summary>
        /// Eight items numbered from the given start: 10 gives 10–17 and 320 gives 320–327. They
        /// come in Top/Bottom pairs: secondary X and Y axis combos, major gridlines, minor
        /// gridlines, then interlacing. An instance method only because it reads the profile.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> AxisAppearanceOptions(int sortOrder)
        {

            // Read-only combo for the series' X axis. In the new UI it has a label and width 0; in
            // the old UI it has no Text and width 13, so only the tooltip names it.
            yield return new ComboBox(EventHandlerLocation.Command)
            {
                Name = typeof(XAxis),
                CommandTypeName = nameof(ChangeSeriesXAxisCommand),
                Text = profile.IsUsingNewUI() ? ChartText.Label_SecondaryX : null,
                ToolTip = ChartText.Tooltip_SecondaryX,
                RichTooltip = new RichTooltip(
                                ChartText.Tooltip_SecondaryX_Title,
                                ChartText.Tooltip_SecondaryX,
                                "T_Chart_Axes"),
                ReadOnly = true,
                Width = profile.IsUsingNewUI() ? 0 : 13,
                Group = ChartText.Label_Axes,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                SortOrder = sortOrder++,
                Accelerator = "a h"
            };

            // Same layout as the X axis combo, placed in the Bottom row so the two stack.
            yield return new ComboBox(EventHandlerLocation.Command)
            {
                Name = typeof(YAxis),
                CommandTypeName = nameof(ChangeSeriesYAxisCommand),
                Text = profile.IsUsingNewUI() ? ChartText.Label_SecondaryY : null,
                ToolTip = ChartText.Tooltip_SecondaryY,
                RichTooltip = new RichTooltip(
                    ChartText.Tooltip_SecondaryY_Title,
                    ChartText.Tooltip_SecondaryY,
                    "T_Chart_Axes"),
                ReadOnly = true,
                Width = profile.IsUsingNewUI() ? 0 : 13,
                Group = ChartText.Label_Axes,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                SortOrder = sortOrder++,
                Accelerator = "a v"
            };
            
            // The X and Y major-gridline toggles name the same AxisMajorGridCommand. Only their
            // Name and Row differ.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisMajorGridCommand),
                        Name = typeof(XAxisMajorGridlines),
                        Text = ChartText.Label_XAxisMajorGrid,
                        ToolTip = ChartText.Tooltip_XAxisMajorGrid,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_XAxisMajorGrid_Title,
                                          ChartText.Tooltip_XAxisMajorGrid,
                                          "T_Chart_AxesGrid"),
                        Group = ChartText.Label_Axes,
                        SortOrder = sortOrder++,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisMajorGrid_svg,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Top,
                        Enabled = true
                    };

            // The Y partner of the major-gridline pair, in the Bottom row, with the same image and
            // help topic as the X toggle.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisMajorGridCommand),
                        Name = typeof(YAxisMajorGridlines),
                        Text = ChartText.Label_YAxisMajorGrid,
                        ToolTip = ChartText.Tooltip_YAxisMajorGrid,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_YAxisMajorGrid_Title,
                                          ChartText.Tooltip_YAxisMajorGrid,
                                          "T_Chart_AxesGrid"),
                        Group = ChartText.Label_Axes,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisMajorGrid_svg,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Bottom,
                        SortOrder = sortOrder++,
                        Enabled = true
                    };

            // The minor-gridline pair follows the same pattern: one AxisMinorGridCommand and two
            // Names, X in the Top row and Y in the Bottom row.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisMinorGridCommand),
                        Name = typeof(XAxisMinorGridlines),
                        Text = ChartText.Label_XAxisMinorGrid,
                        ToolTip = ChartText.Tooltip_XAxisMinorGrid,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_XAxisMinorGrid_Title,
                                          ChartText.Tooltip_XAxisMinorGrid,
                                          "T_Chart_AxesGrid"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisMinorGrid_svg,
                        Group = ChartText.Label_Axes,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Top,
                        SortOrder = sortOrder++,
                        Enabled = true
                    };

            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisMinorGridCommand),
                        Name = typeof(YAxisMinorGridlines),
                        Text = ChartText.Label_YAxisMinorGrid,
                        ToolTip = ChartText.Tooltip_YAxisMinorGrid,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_YAxisMinorGrid_Title,
                            ChartText.Tooltip_YAxisMinorGrid,
                            "T_Chart_AxesGrid"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisMinorGrid_svg,
                        Group = ChartText.Label_Axes,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Bottom,
                        SortOrder = sortOrder++,
                        Enabled = true
                    };

            // The interlacing pair shares AxisInterlacedCommand the same way. It holds the last
            // two of the eight sort orders this method hands out.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisInterlacedCommand),
                        Name = typeof(XAxisInterlaced),
                        Text = ChartText.Label_XAxisInterlaced,
                        ToolTip = ChartText.Tooltip_XAxisInterlaced,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_XAxisInterlaced_Title,
                                          ChartText.Tooltip_XAxisInterlaced,
                                          "T_Chart_AxesGrid"),
                        Group = ChartText.Label_Axes,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisInterlaced_svg,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Top,
                        SortOrder = sortOrder++,
                        Enabled = true
                    };

            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisInterlacedCommand),
                        Name = typeof(YAxisInterlaced),
                        Text = ChartText.Label_YAxisInterlaced,
                        ToolTip = ChartText.Tooltip_YAxisInterlaced,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_YAxisInterlaced_Title,
                                          ChartText.Tooltip_YAxisInterlaced,
                                          "T_Chart_AxesGrid"),
                        Group = ChartText.Label_Axes,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisInterlaced_svg,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Bottom,
                        SortOrder = sortOrder++,
                        Enabled = true
                    };
        }

        /// <summary>
        /// Appearance group, numbered 300–307: plot type, selection colour, size, line style,
        /// marker type, transparency, exploded segments and pivot-table formatting.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> AppearanceItems()
        {
            var sortOrder = 300;

            // Per-series plot type gallery. Like the chart type gallery, its initial image is the
            // bar chart image.
            yield return new TileMenu
            {
                HandledOn = EventHandlerLocation.Command,
                CommandTypeName = nameof(ChangeSeriesPlotTypeCommand),
                Name = typeof(PlotType),
                Text = ChartText.Label_SeriesPlotType,
                ToolTip = ChartText.Tooltip_SeriesPlotType,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_SeriesPlotType_Title,
                                  ChartText.Tooltip_SeriesPlotType,
                                  "T_Chart_SeriesChartType"),
                Group = ChartText.Label_Appearance,
                SortOrder = sortOrder++,
                ImageContentPath = ChartAvailableOptions.ChartTypeImage[GarmeFen.Resources.Charts.ChartType.Bar],
                Size = OptionItemSize.Big,
                ItemsPerRow = 3,
                SingleSelect = true,
                Accelerator = "t"
            };

            // The (string)null cast makes the call bind to the constructor overload whose third
            // parameter takes a string. The ImageUrl is built from a XAML resource at size 32 with
            // ColorButton.VariableColorParameter appended; the colour-coding and label colour
            // buttons repeat this URL.
            var color = new ColorButton(
                                        EventHandlerLocation.Command,
                                        themeManager,
                                        (string)null)
                            {
                                CommandTypeName = nameof(ChangeSelectionColorCommand),
                                Name = typeof(Color),
                                Text = ChartText.Label_SelectionColor,
                                ToolTip = ChartText.Tooltip_SelectionColor,
                                RichTooltip = new RichTooltip(
                                                  ChartText.Tooltip_SelectionColor_Title,
                                                  ChartText.Tooltip_SelectionColor,
                                                  "T_Chart_SelectionColor"),
                                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(
                                    "GarmeFen.Portal.Controls.UserControls.ResourceControls.Images.PrimaryColor.xaml",
                                    new UrlParameter("Size", "32"),
                                    ColorButton.VariableColorParameter),
                                Group = ChartText.Label_Appearance,
                                Size = OptionItemSize.Big,
                                SortOrder = sortOrder++,
                                Accelerator = "c",
                                IconName = IconNames.BackgroundColor
                            };
            yield return color;

            // ToList copies ChartAppearanceSettings.AvailableSizes into a new list for this
            // selector, so the selector does not hold the shared sequence itself.
            yield return new SizeSelector(EventHandlerLocation.Command)
            {
                Name = typeof(SizeDropDown),
                CommandTypeName = nameof(ChangeSeriesSizeCommand),
                Text = ChartText.Label_Size,
                ToolTip = ChartText.Tooltip_Size,
                RichTooltip = new RichTooltip(
                    ChartText.Tooltip_Size_Title,
                    ChartText.Tooltip_Size_Content,
                    "T_Chart_SelectionSize"),
                Group = ChartText.Label_Appearance,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                SortOrder = sortOrder++,
                Accelerator = "s",
                AvailableSizes = ChartAppearanceSettings.AvailableSizes.ToList()
            };

            // Line style picker in the Bottom row beneath the size picker. Its rich tooltip reuses
            // the plain tooltip text as the title.
            yield return new LineStyleSelector(EventHandlerLocation.Command)
            {
                Name = typeof(LineStyleDropDown),
                CommandTypeName = nameof(ChangeSeriesLineStyleCommand),
                Text = ChartText.Label_LineStyle,
                ToolTip = ChartText.Tooltip_LineStyle,
                RichTooltip = new RichTooltip(
                    ChartText.Tooltip_LineStyle,
                    ChartText.Tooltip_LineStyle_Content,
                    "T_Chart_SelectionStyle"),
                Group = ChartText.Label_Appearance,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                SortOrder = sortOrder++
            };

            // Marker type picker, back in the Top row. The transparency and explode toggles that
            // follow both take the Bottom row.
            yield return new MarkerTypeSelector(EventHandlerLocation.Command)
            {
                Name = typeof(MarkerTypeDropDown),
                CommandTypeName = nameof(ChangeMarkerTypeCommand),
                Text = ChartText.Label_MarkerType,
                ToolTip = ChartText.Tooltip_MarkerType,
                RichTooltip = new RichTooltip(
                    ChartText.Tooltip_MarkerType,
                    ChartText.Tooltip_MarkerType_Content,
                    "T_Chart_MarkerType"),
                Group = ChartText.Label_Appearance,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                SortOrder = sortOrder++
            };

            // In the new UI the transparency label is used as both Text and ToolTip. In the old UI
            // Text is null, so the button shows only its icon and the tooltip text.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(TransparentCommand),
                        Name = typeof(Transparent),
                        ToolTip = profile.IsUsingNewUI() ? ChartText.Label_Transparency : ChartText.Tooltip_Transparent,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_Transparent,
                            ChartText.Tooltip_Transparent_Content,
                            "T_Chart_Transparent"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_Transparent_svg,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Bottom,
                        SortOrder = sortOrder++,
                        Group = ChartText.Label_Appearance,
                        Enabled = true,
                        Accelerator = "o",
                        Text = profile.IsUsingNewUI() ? ChartText.Label_Transparency : null
                    };

            // Starts disabled. As with transparency, a visible label is set only in the new UI.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(ExplodedSegmentsCommand),
                        Name = typeof(ExplodedSegments),
                        ToolTip = ChartText.Tooltip_Explode,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_Explode,
                            ChartText.Tooltip_Explode_Content,
                            "T_Chart_ExplodePie"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_ExplodePie_svg,
                        Group = ChartText.Label_Appearance,
                        Size = OptionItemSize.Small,
                        Row = RibbonItemRow.Bottom,
                        SortOrder = sortOrder++,
                        Enabled = false,
                        Accelerator = "e",
                        Text = profile.IsUsingNewUI() ? ChartText.Label_Explode : null
                    };

            // Checked is copied from the view state's current appearance when this item is built.
            // Later changes to that setting are not reflected in this object unless the Design tab
            // is rebuilt.
            yield return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(UsePivotTableFormattingCommand),
                Name = typeof(UsePivotTableFormatting),
                Text = ChartText.Label_UsePivotTableFormatting,
                ToolTip = ChartText.Tooltip_UsePivotTableFormatting,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_UsePivotTableFormatting,
                                  ChartText.Tooltip_UsePivotTableFormatting_Content,
                                  "T_Chart_UsePivotFormatting"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_UsePivotTableFormatting_svg,
                Group = ChartText.Label_Appearance,
                Size = OptionItemSize.Big,
                SortOrder = sortOrder++,
                Checked = editor.ChartAppearance.UsePivotTableFormatting,
                Accelerator = "f"
            };
        }

        /// <summary>
        /// Colour-coding group for waterfall charts, numbered 340–342: increase, decrease and total
        /// colours.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> ColorCodingItems()
        {
            // The whole group disappears when waterfall charts are disabled, the same switch that
            // gates the totals toggle on the Chart tab.
            if (!ResourceSwitch.WaterfallCharts.Enabled)
            {
                yield break;
            }

            var sortOrder = 340;

            // These three buttons use the two-argument ColorButton constructor, unlike the
            // selection and label colour buttons, which pass an explicit null string.
            var color = new ColorButton(
                                        EventHandlerLocation.Command,
                                        themeManager)
                            {
                                CommandTypeName = nameof(ChangeChartIncreaseColorCommand),
                                Name = typeof(IncreaseColor),
                                Text = ChartText.Label_IncreaseColor,
                                ToolTip = ChartText.Tooltip_IncreaseColor,
                                RichTooltip = new RichTooltip(
                                    ChartText.Label_IncreaseColor,
                                    ChartText.Tooltip_IncreaseColor,
                                    "T_Chart_WaterfallChartsColor"),
                                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(
                                    "GarmeFen.Portal.Controls.UserControls.ResourceControls.Images.PrimaryColor.xaml",
                                    new UrlParameter("Size", "32"),
                                    ColorButton.VariableColorParameter),
                                Group = ChartText.Group_ColorCoding,
                                Size = OptionItemSize.Big,
                                SortOrder = sortOrder++,
                                IconName = IconNames.IncreaseColor
                            };
            yield return color;

            // Reassigning the local is fine: the previous button has already been yielded, so each
            // yield hands out a distinct instance.
            color = new ColorButton(
                    EventHandlerLocation.Command,
                    themeManager)
                {
                    CommandTypeName = nameof(ChangeChartDecreaseColorCommand),
                    Name = typeof(DecreaseColor),
                    Text = ChartText.Label_DecreaseColor,
                    ToolTip = ChartText.Tooltip_DecreaseColor,
                    RichTooltip = new RichTooltip(
                        ChartText.Label_DecreaseColor,
                        ChartText.Tooltip_DecreaseColor,
                        "T_Chart_WaterfallChartsColor"),
                    ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(
                        "GarmeFen.Portal.Controls.UserControls.ResourceControls.Images.PrimaryColor.xaml",
                        new UrlParameter("Size", "32"),
                        ColorButton.VariableColorParameter),
                    Group = ChartText.Group_ColorCoding,
                    Size = OptionItemSize.Big,
                    SortOrder = sortOrder++,
                    IconName = IconNames.DecreaseColor
                };
            yield return color;

            // The total colour takes the last sort order in the group, 342, with the same image
            // URL pattern and group as the two buttons before it.
            color = new ColorButton(
                    EventHandlerLocation.Command,
                    themeManager)
                {
                    CommandTypeName = nameof(ChangeChartTotalColorCommand),
                    Name = typeof(TotalColor),
                    Text = ChartText.Label_TotalColor,
                    ToolTip = ChartText.Tooltip_TotalColor,
                    RichTooltip = new RichTooltip(
                        ChartText.Label_TotalColor,
                        ChartText.Tooltip_TotalColor,
                        "T_Chart_WaterfallChartsColor"),
                    ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(
                        "GarmeFen.Portal.Controls.UserControls.ResourceControls.Images.PrimaryColor.xaml",
                        new UrlParameter("Size", "32"),
                        ColorButton.VariableColorParameter),
                    Group = ChartText.Group_ColorCoding,
                    Size = OptionItemSize.Big,
                    SortOrder = sortOrder++,
                    IconName = IconNames.TotalColor
                };
            yield return color;
        }

        /// <summary>
        /// Minimum-size group, numbered sortOrder to sortOrder+2. Callers pass 20 (Chart tab, new
        /// UI) or 350 (Design tab, old UI), so it appears in exactly one tab per build.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> MinSizeItems(int sortOrder)
        {
            // Shared PanelRow key: the width and height spin edits both use it with flex 1, so
            // they split one panel row evenly.
            const string MinSizeRow = "min size";

            // The constructor receives Client, but the object initializer runs after the
            // constructor and sets HandledOn to Command. The button therefore ends up handled by
            // SetChartMinSizeToCurrentCommand.
            yield return
                new RibbonItem(EventHandlerLocation.Client)
                    {
                        HandledOn = EventHandlerLocation.Command,
                        CommandTypeName = nameof(SetChartMinSizeToCurrentCommand),
                        Name = typeof(SetMinSizeToCurrent),
                        Text = ChartText.Label_MinSizeToCurrent,
                        ToolTip = ChartText.Tooltip_MinSizeToCurrent,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_MinSizeToCurrent_Title,
                                          ChartText.Tooltip_MinSizeToCurrent,
                                          "T_Chart_MinimumSize"),
                        Group = ChartText.Group_MinSize,
                        SortOrder = sortOrder++,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_UseCurrentSize_svg,
                        Size = OptionItemSize.Big,
                        Accelerator = "m c"
                    };

            // Minimum width spin edit, integer-only within 0–10000, in the Top row. Its height
            // partner below uses the same bounds in the Bottom row.
            yield return new SpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(SetChartMinWidthCommand),
                Name = typeof(MinWidth),
                Text = ChartText.Label_MinWidth,
                ToolTip = ChartText.Tooltip_MinWidth,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_MinWidth_Title,
                                  ChartText.Tooltip_MinWidth,
                                  "T_Chart_MinimumSize"),
                Group = ChartText.Group_MinSize,
                Minimum = 0,
                Maximum = 10000,
                IntegerOnly = true,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                SortOrder = sortOrder++,
                RightAlign = true,
                Enabled = true,
                Accelerator = "m w",
                PanelRow = MinSizeRow,
                PanelRowFlex = 1
            };

            yield return new SpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(SetChartMinHeightCommand),
                Name = typeof(MinHeight),
                Text = ChartText.Label_MinHeight,
                ToolTip = ChartText.Tooltip_MinHeight,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_MinHeight_Title,
                                  ChartText.Tooltip_MinHeight,
                                  "T_Chart_MinimumSize"),
                Group = ChartText.Group_MinSize,
                Minimum = 0,
                Maximum = 10000,
                IntegerOnly = true,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                SortOrder = sortOrder++,
                RightAlign = true,
                Enabled = true,
                Accelerator = "m h",
                PanelRow = MinSizeRow,
                PanelRowFlex = 1
            };
        }

        /// <summary>
        /// Labels group, numbered 400–404: series labels dropdown, use chart colour, label colour,
        /// pie labels outside, total label.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> LabelItems()
        {
            var sortOrder = 400;
            // The series labels dropdown sets no event location or command here.
            yield return new DropDown
            {
                Name = typeof(DisplayLabelsOptions),
                Text = ChartText.Label_ShowSeriesLabels,
                ToolTip = ChartText.Tooltip_ShowSeriesLabels,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_ShowSeriesLabels_Title,
                                  ChartText.Tooltip_ShowSeriesLabels,
                                  "T_Chart_Labels"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_ShowLabels_svg,
                Group = ChartText.Label_Labels,
                SortOrder = sortOrder++,
                Accelerator = "l s"
            };

            // Use-chart-colour toggle, sort order 401. Unlike most toggles in this class it sets
            // neither Size nor Enabled.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(UseChartColorCommand),
                        Name = typeof(UseChartColor),
                        Text = ChartText.Label_UseChartColor,
                        ToolTip = ChartText.Tooltip_UseChartColor,
                        RichTooltip = new RichTooltip(
                            ChartText.Tooltip_UseChartColor_Title,
                            ChartText.Tooltip_UseChartColor,
                            "T_Chart_Labels"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_UseChartColor_svg,
                        Group = ChartText.Label_Labels,
                        SortOrder = sortOrder++,
                        Accelerator = "l u"
                    };

            // Uses the explicit null-string constructor overload, like the selection colour
            // button. Its caption is the chart-specific label in the new UI and the generic colour
            // label in the old UI.
            var color = new ColorButton(
                                        EventHandlerLocation.Command,
                                        themeManager,
                                        (string)null)
                            {
                                CommandTypeName = nameof(LabelColorCommand),
                                Name = typeof(LabelColor),
                                Text = profile.IsUsingNewUI() ? ChartText.Label_LabelColor : UserControlText.Label_Color,
                                ToolTip = ChartText.Tooltip_LabelColor,
                                RichTooltip = new RichTooltip(
                                                  ChartText.Tooltip_LabelColor_Title,
                                                  ChartText.Tooltip_LabelColor,
                                                  "T_Chart_Labels"),
                                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl(
                                    "GarmeFen.Portal.Controls.UserControls.ResourceControls.Images.PrimaryColor.xaml",
                                    new UrlParameter("Size", "32"),
                                    ColorButton.VariableColorParameter),
                                Group = ChartText.Label_Labels,
                                SortOrder = sortOrder++,
                                Accelerator = "l c",
                                IconName = IconNames.ForegroundColor
                            };
            yield return color;

            // Pie labels outside starts disabled and is a big button.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(LabelsOutsidePieCommand),
                        Name = typeof(LabelsOutside),
                        Text = ChartText.Label_PieLabelsOutside,
                        ToolTip = ChartText.Tooltip_PieLabelsOutside,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_PieLabelsOutside_Title,
                                          ChartText.Tooltip_PieLabelsOutside,
                                          "T_Chart_Labels"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_PieLabelsOutside_svg,
                        Group = ChartText.Label_Labels,
                        Size = OptionItemSize.Big,
                        SortOrder = sortOrder++,
                        Enabled = false,
                        Accelerator = "p"
                    };

            // Reads the counter without incrementing, so the total label takes 404, the last value
            // in the group.
            yield return
                new ToggleRibbonButton(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(ToggleTotalLabelCommand),
                        Name = typeof(TotalLabel),
                        Text = ChartText.Label_ToggleTotalLabel,
                        ToolTip = ChartText.Tooltip_ToggleTotalLabel,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_ToggleTotalLabel_Title,
                                          ChartText.Tooltip_ToggleTotalLabel,
                                          "T_Chart_Labels"),
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_ToggleTotalLabel_svg,
                        Group = ChartText.Label_Labels,
                        Size = OptionItemSize.Big,
                        SortOrder = sortOrder,
                        Enabled = false,
                        Accelerator = "o"
                    };
        }

        /// <summary>
        /// Static and given the profile explicitly. The local functions at the end capture
        /// sortOrder, profile and the two row keys. Each call bumps the shared counter, so the
        /// order of calls fixes the numbering. New UI: selector 1, number format 2, display units
        /// 3, decimals 4, currency 5, custom format 6 when switched on, then ticks 7 (or 6). Old
        /// UI: selector 1, format 2, decimals 3, currency 4, units 5, ticks 6.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> AxisItems(IOrganizationScopedProfile profile)
        {
            var sortOrder = 1;
            // PanelRow keys: the top row holds the number format combo and display units, and the
            // details row holds decimal places, currency and the custom format.
            var numberFormatRow = "NumberFormat";
            var numberFormatDetailsRow = "NumberFormatDetails";

            // Axis selector, handled on the client with no command and no Text. It is read-only,
            // with width 0 in the new UI and 15 in the old.
            yield return new ComboBox(EventHandlerLocation.Client)
            {
                Name = typeof(AxisSelect),
                ToolTip = ChartText.Tooltip_AxesSelect,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_AxesSelect_Title,
                                  ChartText.Tooltip_AxesSelect,
                                  "T_Chart_AxisFormatting"),
                Group = ChartText.Label_Axis,
                ReadOnly = true,
                Width = profile.IsUsingNewUI() ? 0 : 15,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                SortOrder = sortOrder++,
                Accelerator = "a s"
            };

            // The new UI puts display units right after the format combo. The old UI puts them
            // last of the four, after decimals and currency.
            if (profile.IsUsingNewUI())
            {
                yield return MakeAxisNumberFormatCombo();
                yield return MakeAxisDisplayUnitOption();

                yield return MakeDisplayDecimalPlacesSpinner();
                yield return MakeCurrencyFormatCombo();

                // The custom number format item exists only in the new UI and only while
                // CoreSwitch.SectionsForNumberFormatting is on.
                if (CoreSwitch.SectionsForNumberFormatting.Enabled)
                    yield return MakeCustomNumberFormat();
            }
            else
            {
                // The same four factories as the new-UI branch, called in a different order, so
                // each one receives a different sort order.
                yield return MakeAxisNumberFormatCombo();
                yield return MakeDisplayDecimalPlacesSpinner();
                yield return MakeCurrencyFormatCombo();
                yield return MakeAxisDisplayUnitOption();
            }

            // Display-items group: ticks, label visibility, logarithmic, reversed, opposite,
            // title, reset and remove, numbered onward from wherever the number-format items
            // stopped. Ticks and opposite share the secondary-X image and set no Enabled value.
            yield return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(DisplayAxisTicksCommand),
                Name = typeof(DisplayAxisTicks),
                Text = ChartText.Label_DisplayTicks,
                ToolTip = ChartText.Tooltip_DisplayTicks,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_DisplayTicks_Title,
                                  ChartText.Tooltip_DisplayTicks,
                                  "T_Chart_AxisDisplayTicks"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisSecondaryX_svg,
                Group = ChartText.Label_DisplayItems,
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big
            };

            // Label visibility toggle, enabled from the start, using the generic show image.
            yield return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(DisplayAxisLabelsCommand),
                Name = typeof(DisplayAxisLabels),
                Text = ChartText.Label_AxisVisible,
                ToolTip = ChartText.Tooltip_AxisVisible,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_AxisVisible_Title,
                                  ChartText.Tooltip_AxisVisible,
                                  "T_Chart_AxisShowLabels"),
                Group = ChartText.Label_DisplayItems,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Show_svg,
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big,
                Enabled = true
            };

            // Logarithmic scale toggle, big and enabled, in the same display-items group.
            yield return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(AxisLogarithmicCommand),
                Name = typeof(AxisLogarithmic),
                Text = ChartText.Label_AxisLogarithmic,
                ToolTip = ChartText.Tooltip_AxisLogarithmic,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_AxisLogarithmic_Title,
                                  ChartText.Tooltip_AxisLogarithmic,
                                  "T_Chart_AxisLogarithmic"),
                Group = ChartText.Label_DisplayItems,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisLogarithmic_svg,
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big,
                Enabled = true
            };

            // Reversed axis toggle with the same size, group and enabled setup as the logarithmic
            // toggle.
            yield return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(AxisReversedCommand),
                Name = typeof(AxisReversed),
                Text = ChartText.Label_AxisReversed,
                ToolTip = ChartText.Tooltip_AxisReversed,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_AxisReversed_Title,
                                  ChartText.Tooltip_AxisReversed,
                                  "T_Chart_AxisReversed"),
                Group = ChartText.Label_DisplayItems,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisReversed_svg,
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big,
                Enabled = true
            };

            // Opposite-side toggle. It reuses the secondary-X image that the ticks toggle also
            // uses.
            yield return new ToggleRibbonButton(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(AxisOppositeCommand),
                Name = typeof(AxisOpposite),
                Text = ChartText.Label_AxisOpposite,
                ToolTip = ChartText.Tooltip_AxisOpposite,
                RichTooltip = new RichTooltip(
                    ChartText.Tooltip_AxisOpposite_Title,
                    ChartText.Tooltip_AxisOpposite,
                    "T_Chart_AxisOpposite"),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisSecondaryX_svg,
                Group = ChartText.Label_DisplayItems,
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big
            };

            // The axis title button is handled on the client, so it carries no command name.
            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(AxisTitle),
                Text = ChartText.Label_AxisTitle,
                ToolTip = ChartText.Tooltip_AxisTitle,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_AxisTitle_Title,
                                  ChartText.Tooltip_AxisTitle,
                                  "T_Chart_AxisAxisTitle"),
                Group = ChartText.Label_DisplayItems,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_AxisTitle_svg,
                SortOrder = sortOrder++,
                Size = OptionItemSize.Big
            };

            // Reset for the selected axis. It uses the same reset image as the Chart tab's
            // restore-defaults button but its own command.
            yield return
                new RibbonItem(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisResetOptionsCommand),
                        Name = typeof(AxisReset),
                        Text = ChartText.Label_AxisDefault,
                        ToolTip = ChartText.Tooltip_AxisDefault,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_AxisDefault_Title,
                                          ChartText.Tooltip_AxisDefault,
                                          "T_Chart_AxisReset"),
                        Group = ChartText.Label_DisplayItems,
                        ImageContentPath = PortalContent.Pages_Images_Reset_svg,
                        SortOrder = sortOrder++,
                        Size = OptionItemSize.Big
                };

            // Remove-axis button. Its caption comes from the shared ControlText remove label, not
            // a chart resource.
            yield return
                new RibbonItem(EventHandlerLocation.Command)
                    {
                        CommandTypeName = nameof(AxisDeleteCommand),
                        Name = typeof(AxisDelete),
                        Text = ControlText.Label_Remove,
                        ToolTip = ChartText.Tooltip_DeleteAxis,
                        RichTooltip = new RichTooltip(
                                          ChartText.Tooltip_DeleteAxis_Title,
                                          ChartText.Tooltip_DeleteAxis,
                                          "T_Chart_AxisRemove"),
                        Group = ChartText.Label_DisplayItems,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Delete_svg,
                        SortOrder = sortOrder++,
                        Size = OptionItemSize.Big
                };

            // Axis minimum spin edit covering the whole float range, with default float.MinValue
            // and width "10em". It sets no Row, while the maximum below is placed in the Bottom
            // row.
            yield return new ActionAutoSpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(AxisMinimumCommand),
                Name = typeof(AxisMinimum),
                Text = ChartText.Label_Minimum,
                ToolTip = ChartText.Tooltip_Minimum,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_Minimum_Title,
                                  ChartText.Tooltip_Minimum,
                                  "T_Chart_AxisAxisRange"),
                Group = ChartText.Label_AxisRange,
                Size = OptionItemSize.Small,
                Width = "10em",
                Minimum = float.MinValue,
                Maximum = float.MaxValue,
                DefaultValue = float.MinValue,
                SortOrder = sortOrder++,
                Enabled = true
            };

            // The default of float.MaxValue mirrors the minimum's float.MinValue default.
            yield return new ActionAutoSpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(AxisMaximumCommand),
                Name = typeof(AxisMaximum),
                Text = ChartText.Label_Maximum,
                ToolTip = ChartText.Tooltip_Maximum,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_Maximum_Title,
                                  ChartText.Tooltip_Maximum,
                                  "T_Chart_AxisAxisRange"),
                Group = ChartText.Label_AxisRange,
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Width = "10em",
                Minimum = float.MinValue,
                Maximum = float.MaxValue,
                DefaultValue = float.MaxValue,
                SortOrder = sortOrder++,
                Enabled = true
            };

            // The interval is bounded below by 1 and above by float.MaxValue, and it sets no
            // DefaultValue.
            yield return new ActionAutoSpinEdit(EventHandlerLocation.Command)
            {
                CommandTypeName = nameof(AxisIntervalCommand),
                Name = typeof(AxisInterval),
                Text = ChartText.Label_AxisInterval,
                ToolTip = ChartText.Tooltip_AxisInterval,
                RichTooltip = new RichTooltip(
                                  ChartText.Tooltip_AxisInterval_Title,
                                  ChartText.Tooltip_AxisInterval,
                                  "T_Chart_AxisAxisRange"),
                Group = ChartText.Label_AxisRange,
                Size = OptionItemSize.Small,
                Width = "10em",
                Minimum = 1,
                Maximum = float.MaxValue,
                SortOrder = sortOrder++,
                Enabled = true
            };

            // Gets a base combo from the shared number-format helper (cube format, profile, label
            // only in the new UI), then overrides its command, tooltips, group and placement.
            // PanelRowFlex 3 against the display units' 2 splits the top panel row 3:2.
            ComboBox MakeAxisNumberFormatCombo()
            {
                var combo = RibbonNumberFormatComboHelper.CreateNumberFormatCombo(
                                EventHandlerLocation.Command,
                                typeof(ChartDisplayFormat),
                                profile.IsUsingNewUI() ? ControlText.Label_NumberFormat : null,
                                NumberFormat.Cube,
                                profile);
                combo.CommandTypeName = nameof(ChartDisplayFormatCommand);
                combo.ToolTip = ChartText.Tooltip_ChartDisplayFormat;
                combo.RichTooltip = new RichTooltip(
                                        ChartText.Tooltip_ChartDisplayFormat_Title,
                                        ChartText.Tooltip_ChartDisplayFormat,
                                        "T_Chart_AxisAxisRange");
                combo.Group = ChartText.Label_NumberFormatting;
                // Increments the enclosing iterator's captured counter, so the value depends on
                // how many items were yielded before this call.
                combo.SortOrder = sortOrder++;

                combo.Size = OptionItemSize.Small;
                combo.Row = RibbonItemRow.Top;
                combo.PanelRow = numberFormatRow;
                combo.PanelRowFlex = 3;

                return combo;
            }

            // The display-units option is created with EventHandlerLocation.None and no command
            // name is set here. It shares the top panel row with the format combo at flex 2.
            DropDown MakeAxisDisplayUnitOption()
            {
                var dropdown = RibbonNumberFormatComboHelper.CreateDisplayUnitFormatOption(
                                   EventHandlerLocation.None,
                                   typeof(ChartDisplayUnits),
                                   NumberFormat.Cube,
                                   profile);
                dropdown.ToolTip = ChartText.Tooltip_ChartDisplayUnits;
                dropdown.RichTooltip = new RichTooltip(
                                           ChartText.Tooltip_ChartDisplayUnits_Title,
                                           ChartText.Tooltip_ChartDisplayUnits,
                                           "T_Chart_AxisFormatting");
                dropdown.Size = OptionItemSize.Small;
                dropdown.Row = RibbonItemRow.Top;
                dropdown.SortOrder = sortOrder++;
                dropdown.Group = ChartText.Label_NumberFormatting;
                dropdown.Text = profile.IsUsingNewUI() ? ControlText.Label_DisplayUnits : null;
                dropdown.PanelRow = numberFormatRow;
                dropdown.PanelRowFlex = 2;

                return dropdown;
            }

            // Decimal places are bounded to 0–100, with width "5em". It sits in the details row
            // with no flex value.
            SpinEdit MakeDisplayDecimalPlacesSpinner()
            {
                return new SpinEdit(EventHandlerLocation.Command)
                           {
                               CommandTypeName = nameof(ChartDecimalPlacesCommand),
                               Name = typeof(ChartDecimalPlaces),
                               ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_DecimalDigit_svg,
                               ToolTip = ChartText.Tooltip_ChartDecimalPlaces,
                               RichTooltip = new RichTooltip(
                                                 ChartText.Tooltip_ChartDecimalPlaces_Title,
                                                 ChartText.Tooltip_ChartDecimalPlaces,
                                                 "T_Chart_AxisFormatting"),
                               Group = ChartText.Label_NumberFormatting,
                               SortOrder = sortOrder++,
                               Size = OptionItemSize.Small,
                               Row = RibbonItemRow.Bottom,
                               Minimum = 0,
                               Maximum = 100,
                               Enabled = true,
                               PanelRow = numberFormatDetailsRow,
                               Width = "5em"
                           };
            }

            // The helper receives a null label, and no tooltip is set afterwards, so the text
            // shown comes from the helper. The combo lands in the details row in the Bottom
            // position.
            ComboBox MakeCurrencyFormatCombo()
            {
                var combo = RibbonNumberFormatComboHelper.CreateCurrencyFormatCombo(
                                EventHandlerLocation.Command,
                                typeof(ChartCurrencySymbol),
                                null,
                                NumberFormat.Cube,
                                profile);
                combo.CommandTypeName = nameof(ChartCurrencySymbolCommand);
                combo.Group = ChartText.Label_NumberFormatting;
                combo.SortOrder = sortOrder++;
                combo.Size = OptionItemSize.Small;
                combo.Row = RibbonItemRow.Bottom;
                combo.PanelRow = numberFormatDetailsRow;

                return combo;
            }

            // Its command name is the literal "ChartDisplayFormatCommand", the same string nameof
            // gives for the number format combo, so both items name one command. It sits in the
            // details row.
            CustomNumberFormat MakeCustomNumberFormat()
            {
                return new CustomNumberFormat(EventHandlerLocation.Command)
                           {
                               Name = typeof(ChartCustomNumberFormat),
                               Group = ChartText.Label_NumberFormatting,
                               SortOrder = sortOrder++,
                               CommandTypeName = "ChartDisplayFormatCommand",
                               PanelRow = numberFormatDetailsRow
                           };
            }
        }
    }
}
