/*
 * Builds the ribbon option items for editing a KPI gauge: a data tab, a gauge tab and a colors
 * tab. Each control's starting state, such as checked flags, spin values and the selected style,
 * is read when the item is built. It comes either from the Kpi resource instance or from the theme
 * manager, so both must already hold the current settings. Items is the entry point and lazily
 * yields the three tabs. Each tab method creates or receives a container RibbonItem and fills its
 * Items collection; the gauge tab uses a chain of helper methods. Most controls are marked as
 * handled on the server, and each one's Name holds a Type.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis
{
    using GarmeFen.Portal.ClientControls.Ribbon;
    using GarmeFen.Portal.Controls.UserControls;
    using GarmeFen.Portal.Controllers;
    using GarmeFen.Core.Security;
    using GarmeFen.Portal.OptionItemTypes;
    using GarmeFen.Resources;
    using GarmeFen.Resources.Kpis;
    using GarmeFen.Resources.Themes;
    using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
    using GarmeFen.Resources.Themes.ThemeComponents;
    using GarmeFen.Core.Resources;
    using GarmeFen.Portal.OptionItemTypes.Data;
    using GarmeFen.Portal.OptionItemTypes.Gauge;
    using GarmeFen.Portal.OptionItemTypes.Tabs;
    using GarmeFen.Core.Localization;
    using Pelvazo.Olap.Query;
    using Pelvazo.Primitives;
    using Pelvazo.Text;
    using Pelvazo.UI.OptionItems;
    using Pelvazo.Web.Core;
    using System.Collections.Generic;
    using System.Globalization;
    using Tabs = GarmeFen.Portal.OptionItemTypes.Tabs;
    using SpinEdit = GarmeFen.Portal.ClientControls.Ribbon.SpinEdit;
    using Colors = GarmeFen.Portal.OptionItemTypes.Colors;
    using Gauge = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge;
    using NumericIndicator = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.NumericIndicator;

    /// <summary>
    /// Holds the three sources the ribbon is built from and turns them into option items on demand.
    /// It does not store the items it creates, so every enumeration of Items produces a new set.
    /// </summary>
    public class KpiOptionProvider
    {
        /// <summary>
        /// Supplies the query settings (previous type, history points) and the KPI-level flags
        /// (less is better, show labels, show numeric, slicers, number format, gauge style) that
        /// seed the controls.
        /// </summary>
        private Kpi kpi;
        /// <summary>
        /// Indexed by theme component keys such as Gauge.ZoomFactor. It returns string values,
        /// which the controls convert with ToFloat, ToInt or float.Parse. Every ColorButton
        /// receives this same instance together with its own key.
        /// </summary>
        private IThemeManager kpiThemeManager;
        /// <summary>
        /// Passed only to the number and currency format combo helpers; no other item reads it.
        /// </summary>
        private IOrganizationScopedProfile profile;

        /// <summary>
        /// Stores the three references without checking them. A null kpi or theme manager therefore
        /// surfaces later, when Items is enumerated and the first property is read, and not at
        /// construction.
        /// </summary>
        public KpiOptionProvider(Kpi resourceInstance, IThemeManager kpiThemeManager, IOrganizationScopedProfile profile)
        {
            kpi = resourceInstance;
            this.kpiThemeManager = kpiThemeManager;
            this.profile = profile;
        }

        /// <summary>
        /// Iterator method, so no tab is built until the caller enumerates the result. Enumerating
        /// it twice builds two independent sets of items, each reflecting the kpi and theme state
        /// at that moment.
        /// </summary>
        internal IEnumerable<PelvazoOptionItemBase> Items()
        {
            // Yields in a fixed order: data, gauge, then colors. The tabs' own SortOrder values
            // (30 for gauge, 40 for colors) carry their intended ordering separately from this
            // yield order.
            yield return RibbonDataGauge();
            yield return RibbonTabGauge();
            yield return RibbonTabColor();
        }

        /// <summary>
        /// Takes the data tab produced by Data.CreateTab and appends four toggles with sort orders
        /// 6, 7, 21 and 22. The two query toggles go in the Data group and the anchor and slicer
        /// toggles in the Show group.
        /// </summary>
        private PelvazoOptionItemBase RibbonDataGauge()
        {
            RibbonItem tabGaugeData = Data.CreateTab();

            // Checked only when the query's PreviousType is PreviousMemberInPeriod. The parallel
            // toggle below tests a different value of the same property, so at most one of the two
            // starts checked, and both start unchecked for any other PreviousType.
            RibbonItem previousMemberToggle = new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(PreviousMember),
                SortOrder = 06,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_PreviousMember_svg,
                Group = UserControlText.Group_Data,
                Text = KpiText.Label_PreviousMember,
                ToolTip = KpiText.ToolTip_PreviousMember,
                Checked = kpi.Query.PreviousType == PreviousType.PreviousMemberInPeriod
            };
            tabGaugeData.Items.Add(previousMemberToggle);

            // Mirror of the previous-member toggle: it is checked only for
            // ParallelMemberInPreviousPeriod.
            RibbonItem parallelMemberToggle = new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(ParallelMember),
                SortOrder = 7,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_ParallelMember_svg,
                Group = UserControlText.Group_Data,
                Text = KpiText.Label_ParallelMember,
                ToolTip = KpiText.ToolTip_ParallelMember,
                Checked = kpi.Query.PreviousType == PreviousType.ParallelMemberInPreviousPeriod
            };
            tabGaugeData.Items.Add(parallelMemberToggle);

            // The only item on this tab handled on the client. Its Checked is hard-coded to false
            // rather than read from the kpi, so it starts unchecked every time the ribbon is
            // built.
            RibbonItem toggleAnchorButton = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(ToggleAnchorPlaceholder),
                SortOrder = 21,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_ToggleAnchor_svg,
                Group = UserControlText.Group_Show,
                Text = KpiText.Label_ToggleAnchor,
                ToolTip = KpiText.ToolTip_ToggleAnchor,
                Checked = false
            };
            tabGaugeData.Items.Add(toggleAnchorButton);

            // Unlike the other toggles, this one also carries a RichTooltip built from the label,
            // a content text and a fixed key string. Its checked state comes straight from
            // kpi.ShowSlicersInline.
            RibbonItem showInlineSlicersButton = new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(ShowSlicersInline),
                Text = ResourceControlText.Label_ShowSlicersInline,
                ToolTip = ResourceControlText.Tooltip_ShowSlicersInline,
                RichTooltip = new RichTooltip(ResourceControlText.Label_ShowSlicersInline,
                    ResourceControlText.Tooltip_ShowSlicersInline_Content, "T_ShowSlicersInline"),
                Group = UserControlText.Group_Show,
                SortOrder = 22,
                Checked = kpi.ShowSlicersInline,
                ImageContentPath = PortalContent.Images_ShowSlicersInline_svg
            };
            tabGaugeData.Items.Add(showInlineSlicersButton);

            return tabGaugeData;
        }

        /// <summary>
        /// Creates the gauge tab container and fills it through three helpers, whose sort orders
        /// run in bands. Options span 10 to 19, style and ticks span 20 to 39, and number style
        /// spans 43 to 45.
        /// </summary>
        private PelvazoOptionItemBase RibbonTabGauge()
        {
            // The container handles no events itself (EventHandlerLocation.None), is shown only on
            // the ribbon, and uses the accelerator "g". The colors tab uses "c".
            RibbonItem tabGauge = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof (Tabs.Gauge),
                Text = KpiText.Label_GaugeOptions,
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 30,
                Accelerator = "g",
                IconName = (string)IconNames.Kpi
            };

            // Helper order only decides the order of insertion into tabGauge.Items; each helper
            // adds directly to the same collection passed in.
            AddOptionsGroupRibbons(tabGauge);
            AddStyleGroupRibbons(tabGauge);
            AddNumberStyleGroupRibbons(tabGauge);

            return tabGauge;
        }

        /// <summary>
        /// Adds the Options group: a legend placement tile menu, then four small controls stacked
        /// in Top/Bottom row pairs. LessIsBetter (top) pairs with ResetGauge (bottom), and
        /// ZoomFactor (top) pairs with HistoryPoints (bottom).
        /// </summary>
        private void AddOptionsGroupRibbons(RibbonItem tabGauge)
        {
            // Big single-select tile menu, three tiles per row. Its own image is always the
            // BottomLeft placement image, whatever placement is currently selected.
            TileMenu gaugeLegendPlacementMenu = new TileMenu
            {
                HandledOn = EventHandlerLocation.Server,
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Gauge.LegendPlacement),
                Text = KpiText.Label_LegendPlacement,
                ToolTip = KpiText.Tooltip_LegendPlacement,
                Group = UserControlText.Group_Options,
                ImageContentPath = ResourceControlHelper.LegendPlacementImage[GarmeFen.Resources.LegendPlacement.BottomLeft],
                SortOrder = 10,
                Size = OptionItemSize.Big,
                ItemsPerRow = 3,
                SingleSelect = true
            };
            tabGauge.Items.Add(gaugeLegendPlacementMenu);

            // Counter giving the sub-items sort orders 0, 1, 2… in the enumeration order of
            // SupportedLegendPlacements.
            int i = 0;
            foreach (var legendPlacement in ResourceControlHelper.SupportedLegendPlacements)
            {
                // The placement's ToString supplies the IdSuffix and Value and is also compared
                // with the stored theme value. For a placement named BottomLeft, the tile gets
                // suffix "BottomLeft" and value "BottomLeft", and it starts checked only when the
                // theme holds exactly "BottomLeft". Each image is looked up in
                // LegendPlacementImage, so every supported placement needs an entry there.
                RibbonItem placementMenu = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(LegendPlacementSubitem),
                    IdSuffix = legendPlacement.ToString(),
                    Text = legendPlacement.GetLocalized(),
                    ToolTip = legendPlacement.GetLocalizedDescription(),
                    Group = KpiText.Label_Background,
                    SortOrder = i++,
                    ImageContentPath = ResourceControlHelper.LegendPlacementImage[legendPlacement],
                    Checked = kpiThemeManager[Gauge.LegendPlacement] == legendPlacement.ToString(),
                    Value = legendPlacement.ToString(),
                    Enabled = true,
                    Size = OptionItemSize.Small
                };
                // Sub-items go into the tile menu's own Items, not into the tab, so they appear as
                // the menu's tiles.
                gaugeLegendPlacementMenu.Items.Add(placementMenu);
            }

            // A plain RibbonItem rather than a ToggleRibbonButton, yet it is given a Checked value
            // from kpi.LessIsBetter. It has a tooltip but no Text, as do the other small Options
            // controls.
            RibbonItem lessIsBetter = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(LessIsBetter),
                ToolTip = KpiText.Tooltip_ToggleLessIsBetter,
                SortOrder = 16,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_LessIsBetter_svg,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top,
                Group = UserControlText.Group_Options,
                Checked = kpi.LessIsBetter
            };
            tabGauge.Items.Add(lessIsBetter);

            // Action button with no checked state; it sits in the bottom row under LessIsBetter
            // and uses the shared reset image.
            RibbonItem resetGauge = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(ResetGauge),
                ToolTip = KpiText.Tooltip_ResetGaugeCaption,
                SortOrder = 17,
                ImageContentPath = PortalContent.Pages_Images_Reset_svg,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                Group = UserControlText.Group_Options
            };
            tabGauge.Items.Add(resetGauge);

            // The theme stores the zoom as a factor and the spin edit shows it as a percentage. If
            // ToFloat yields 1.5, the control shows 150. The 5 to 1000 range therefore corresponds
            // to factors 0.05 to 10, in whole-percent steps because IntegerOnly is set.
            SpinEdit gaugeZoomFactorSpinEdit = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(ZoomFactor),
                SortOrder = 18,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_Zoom_svg,
                ToolTip = KpiText.ToolTip_ZoomFactor,
                Increment = 1,
                NumericValue = kpiThemeManager[Gauge.ZoomFactor].ToFloat()*100,
                Group = UserControlText.Group_Options,
                Minimum = 5,
                Maximum = 1000,
                IntegerOnly = true,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top
            };
            tabGauge.Items.Add(gaugeZoomFactorSpinEdit);

            // Reads and writes the query's HistoryPoints rather than a theme value. It requires at
            // least 1, and its maximum 2147483647 equals int.MaxValue, so in practice the upper
            // bound is unlimited.
            SpinEdit historyPointEditBox = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(HistoryPoints),
                ToolTip = KpiText.ToolTip_HistoryPoints,
                Group = UserControlText.Group_Options,
                Minimum = 1,
                Maximum = 2147483647,
                IntegerOnly = true,
                NumericValue = kpi.Query.HistoryPoints,
                Increment = 1,
                SortOrder = 19,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_TrendType_svg,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom
            };
            tabGauge.Items.Add(historyPointEditBox);
        }

        /// <summary>
        /// Adds the Gauge Style group in rising sort order: style tile menu (20), tick label toggle
        /// (21), tick count spin edits (30 to 35), label font size (38) and numeric indicator
        /// toggle (39). The tick and numeric items come from the two helpers called in between.
        /// </summary>
        private void AddStyleGroupRibbons(RibbonItem tabGauge)
        {
            // Big single-select tile menu, three per row, filled from the available gauge style
            // list below.
            TileMenu gaugeStyleMenu = new TileMenu
            {
                HandledOn = EventHandlerLocation.Server,
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Gauge.GaugeStyle),
                Text = KpiText.Label_GaugeTheme,
                ToolTip = KpiText.ToolTip_GaugeStyle,
                Group = UserControlText.Group_GaugeStyle,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_IconKpi_svg,
                SortOrder = 20,
                Size = OptionItemSize.Big,
                ItemsPerRow = 3,
                SingleSelect = true
            };
            tabGauge.Items.Add(gaugeStyleMenu);

            // One tile per entry in AvailableGaugeStyles; an empty list leaves the menu with no
            // tiles.
            foreach (ResourceProperties gaugeStyleBrush in GarmeFen.Resources.Kpis.GaugeStyle.AvailableGaugeStyles)
            {
                // The id is formatted two ways: with "N" for the IdSuffix, and with the default
                // ToString as the last argument of the 40-pixel thumbnail URL. The tile is checked
                // when its id equals the kpi's current GaugeStyle id. The style's Name value
                // serves only as the tooltip; the tile has no Text.
                RibbonItem gaugeStyleSubItem = new ToggleRibbonButton(EventHandlerLocation.Server)
                {
                    Name = typeof(GaugeStyleSubitem),
                    IdSuffix = gaugeStyleBrush.Id.ToString("N"),
                    ToolTip = gaugeStyleBrush.Name.Value,
                    Group = UserControlText.Group_GaugeStyle,
                    ImageUrl = KpiGaugeStyleThumbnailUrlHelper.GenerateUrl(gaugeStyleBrush.Id, 40, gaugeStyleBrush.Id.ToString()),
                    Checked = gaugeStyleBrush.Id == kpi.GaugeStyle.Id,
                    Enabled = true,
                    Size = OptionItemSize.Small
                };
                gaugeStyleMenu.Items.Add(gaugeStyleSubItem);
            }

            // Its icon is generated from the ShowTicks XAML at size 32 with the fixed color
            // FFFFFF. The medium-ticks spin edit reuses the same XAML at size 16, and the tick
            // marks color button reuses it with a variable color.
            RibbonItem showTickLabels = new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof (ShowTickLabels),
                ToolTip = KpiText.ToolTip_ShowTicksCaption,
                Text = KpiText.Label_ShowTicksCaption,
                SortOrder = 21,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.ShowTicks.xaml",
                                                              new UrlParameter("Size", "32"),
                                                              new UrlParameter("Color", "FFFFFF")),
                Row = RibbonItemRow.Bottom,
                Checked = kpi.ShowLabels,
                Group = UserControlText.Group_GaugeStyle
            };
            tabGauge.Items.Add(showTickLabels);

            // Inserted here so the tick spin edits (sort orders 30 to 35) follow the tick label
            // toggle in the same group.
            AddTickRibbonItems(tabGauge);

            // Parsed with the invariant culture, so a stored value such as "12.5" reads the same
            // under any server culture. float.Parse throws if the stored string is null or not a
            // number in that format. The control accepts whole sizes from 8 to 400.
            SpinEdit gaugeLabelFontSizeEditBox = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(LabelFontSize),
                ToolTip = KpiText.ToolTip_LabelFontSize,
                Increment = 1,
                Group = UserControlText.Group_GaugeStyle,
                NumericValue = float.Parse(kpiThemeManager[Gauge.FontSize], CultureInfo.InvariantCulture),
                Minimum = 8,
                Maximum = 400,
                IntegerOnly = true,
                SortOrder = 38,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_FontSize_svg,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom
            };
            tabGauge.Items.Add(gaugeLabelFontSizeEditBox);

            // Added last so the show-numeric toggle (39) closes the group after the font size
            // (38).
            AddNumericIndicatorRibbonItem(tabGauge);
        }

        /// <summary>
        /// Adds the three tick count spin edits, each read through ToInt from its theme key. Major
        /// (top row) requires at least 2, while medium (bottom) and minor (top) may be 0. All three
        /// share an upper bound of int.MaxValue.
        /// </summary>
        private void AddTickRibbonItems(RibbonItem tabGauge)
        {
            // Minimum 2 keeps at least two major ticks on the scale; every other count has a floor
            // of 0.
            SpinEdit gaugeNumberOfMajorTicksEditbox = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(NumberMajorTicks),
                ToolTip = KpiText.ToolTip_LabelTicks,
                Increment = 1,
                Group = UserControlText.Group_GaugeStyle,
                NumericValue = kpiThemeManager[Gauge.MajorTickMarks].ToInt(),
                Minimum = 2,
                Maximum = 2147483647,
                IntegerOnly = true,
                SortOrder = 30,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_MediumTicks_svg,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top
            };
            tabGauge.Items.Add(gaugeNumberOfMajorTicksEditbox);

            // Uses a generated image URL at size 16 instead of a packaged SVG, unlike its two
            // neighbours.
            SpinEdit gaugeNumberOfMediumTicksEditbox = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(NumberMediumTicks),
                ToolTip =  KpiText.ToolTip_MediumTicksCount,
                Group = UserControlText.Group_GaugeStyle,
                Increment = 1,
                NumericValue = kpiThemeManager[Gauge.MediumTickMarks].ToInt(),
                Minimum = 0,
                Maximum = 2147483647,
                IntegerOnly = true,
                SortOrder = 32,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.ShowTicks.xaml",
                                                              new UrlParameter("Size", "16"),
                                                              new UrlParameter("Color", "FFFFFF")),
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom
            };
            tabGauge.Items.Add(gaugeNumberOfMediumTicksEditbox);

            // Sort order 35 places it after medium ticks (32); it returns to the top row, pairing
            // visually with the font size edit in the bottom row.
            SpinEdit gaugeNumberOfMinorTicksEditbox = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(NumberMinorTicks),
                ToolTip = KpiText.ToolTip_MinorTicksCount,
                Group = UserControlText.Group_GaugeStyle,
                Increment = 1,
                NumericValue = kpiThemeManager[Gauge.MinorTickMarks].ToInt(),
                Minimum = 0,
                Maximum = 2147483647,
                IntegerOnly = true,
                SortOrder = 35,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_MinorTicks_svg,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Top
            };
            tabGauge.Items.Add(gaugeNumberOfMinorTicksEditbox);
        }

        /// <summary>
        /// Adds one toggle whose initial state is kpi.ShowNumeric. It has no Row set, unlike the
        /// small spin edits around it.
        /// </summary>
        private void AddNumericIndicatorRibbonItem(RibbonItem tabGauge)
        {
            RibbonItem showNumeric = new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(ShowNumeric),
                Text = KpiText.Label_ToggleNumericShow,
                SortOrder = 39,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_ShowNumericIndicator_svg,
                Group = UserControlText.Group_GaugeStyle,
                ToolTip = KpiText.ToolTip_ToggleNumericShow,
                Checked = kpi.ShowNumeric
            };
            tabGauge.Items.Add(showNumeric);
        }

        /// <summary>
        /// Adds the Number Style group: a format combo (43, top row), a decimal digit spin edit
        /// (44, bottom) and a currency combo (45, bottom). The two combos are built by
        /// RibbonNumberFormatComboHelper from kpi.NumberFormat and the profile.
        /// </summary>
        private void AddNumberStyleGroupRibbons(RibbonItem tabGauge)
        {
            // The helper chooses the combo's items and selection; the lines after it only set
            // placement, size and tooltip on the returned combo.
            ComboBox numberFormatCombo =
                RibbonNumberFormatComboHelper.CreateNumberFormatCombo(EventHandlerLocation.Server, typeof(NumericFormat),
                                                                      string.Empty, kpi.NumberFormat, profile);
            numberFormatCombo.SortOrder = 43;
            numberFormatCombo.Group = UserControlText.Group_NumberStyle;
            numberFormatCombo.Size = OptionItemSize.Small;
            numberFormatCombo.Row = RibbonItemRow.Top;
            numberFormatCombo.ToolTip = UserControlText.ToolTip_NumberFormat;
            tabGauge.Items.Add(numberFormatCombo);

            // The digit count comes from the theme's DecimalDigits value, not from
            // kpi.NumberFormat, and is limited to 0 to 100. The control is disabled while the
            // KPI's number format type is General, so digits can only be changed for the other
            // format types.
            SpinEdit gaugeMajorTicksCount = new SpinEdit(EventHandlerLocation.Server)
            {
                Name = typeof(NumericDecimalDigitCount),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Kpis_Images_DecimalDigit_svg,
                SortOrder = 44,
                Group = UserControlText.Group_NumberStyle,
                Minimum = 0,
                Maximum = 100,
                IntegerOnly = true,
                NumericValue = kpiThemeManager[Gauge.DecimalDigits].ToInt(),
                Increment = 1,
                ToolTip = KpiText.ToolTip_DecimalDigitCount,
                Size = OptionItemSize.Small,
                Row = RibbonItemRow.Bottom,
                Enabled = kpi.NumberFormat.FormatType != Pelvazo.Olap.NumberFormatType.General
            };
            tabGauge.Items.Add(gaugeMajorTicksCount);

            // Built the same way as the number format combo but with the CurrencyFormat marker
            // type. No tooltip is set after creation, unlike the number format combo.
            ComboBox currencyFormatCombo = RibbonNumberFormatComboHelper.CreateCurrencyFormatCombo(
                EventHandlerLocation.Server, typeof (CurrencyFormat), string.Empty,
                kpi.NumberFormat, profile);
            currencyFormatCombo.SortOrder = 45;
            currencyFormatCombo.Group = UserControlText.Group_NumberStyle;
            currencyFormatCombo.Size = OptionItemSize.Small;
            currencyFormatCombo.Row = RibbonItemRow.Bottom;
            tabGauge.Items.Add(currencyFormatCombo);
        }

        /// <summary>
        /// Builds the colors tab from eleven ColorButtons. Nine edit Gauge components in the Gauge
        /// Colors group (orders 50 to 70), and three edit NumericIndicator components in the
        /// Numeric Style group (orders 81 to 83).
        /// </summary>
        private PelvazoOptionItemBase RibbonTabColor()
        {
            // Like the gauge tab container, it handles no events and appears only on the ribbon.
            RibbonItem tabColors = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Tabs.Colors),
                Text = KpiText.Label_ColorsTab,
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 40,
                Accelerator = "c",
                IconName = (string)IconNames.BackgroundColor
            };

            // Each ColorButton receives the theme manager and its component key.
            // ThemeComponentName repeats that key's string form, so the two must refer to the same
            // component. The icon URL passes ColorButton.VariableColorParameter instead of a fixed
            // Color value like the FFFFFF used on the gauge tab.
            ColorButton innerBackgroundColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.BackgroundColor1)
            {
                Name = typeof(Colors.InnerBackground),
                ThemeComponentName = Gauge.BackgroundColor1.ToString(),
                Text = KpiText.Label_InnerBackground,
                ToolTip = KpiText.ToolTip_InnerBackground,
                Group = UserControlText.Group_GaugeColors,
                SortOrder = 50,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.Background1.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(innerBackgroundColor);

            // Same pattern as the inner background, bound to BackgroundColor2.
            ColorButton outerBackgroundColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.BackgroundColor2)
            {
                Name = typeof(Colors.OuterBackground),
                ThemeComponentName = Gauge.BackgroundColor2.ToString(),
                Text = KpiText.Label_OuterBackground,
                ToolTip = KpiText.ToolTip_OuterBackground,
                Group = UserControlText.Group_GaugeColors,
                SortOrder = 52,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.Background2.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(outerBackgroundColor);

            // Best-case and worst-case colors are separate theme components and get separate
            // buttons at sort orders 55 and 57.
            ColorButton bestCaseColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.BestCaseColor)
            {
                Name = typeof(Colors.BestCase),
                ThemeComponentName = Gauge.BestCaseColor.ToString(),
                Text = KpiText.Label_BestCaseColor,
                ToolTip = KpiText.ToolTip_BestCaseColor,
                Group = UserControlText.Group_GaugeColors,
                SortOrder = 55,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.BestCaseColor.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(bestCaseColor);

            ColorButton worstCaseColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.WorstCaseColor)
            {
                Name = typeof(Colors.WorstCase),
                ThemeComponentName = Gauge.WorstCaseColor.ToString(),
                Text = KpiText.Label_WorstCaseColor,
                ToolTip = KpiText.ToolTip_WorstCaseColor,
                Group = UserControlText.Group_GaugeColors,
                SortOrder = 57,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.WorstCaseColor.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(worstCaseColor);

            // The actual, previous and target indicator colors (60, 62, 65) each bind to their own
            // Gauge indicator component.
            ColorButton actualIndicatorColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.ActualIndicator)
            {
                Name = typeof(Colors.ActualIndicator),
                ThemeComponentName = Gauge.ActualIndicator.ToString(),
                SortOrder = 60,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.ActualIndicator.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Text = KpiText.Label_ActualIndicatorColor,
                ToolTip = KpiText.ToolTip_ActualIndicatorColor,
                Group = UserControlText.Group_GaugeColors,
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(actualIndicatorColor);

            ColorButton previousIndicatorColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.PreviousIndicator)
            {
                Name = typeof(Colors.PreviousIndicator),
                ThemeComponentName = Gauge.PreviousIndicator.ToString(),
                SortOrder = 62,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.PreviousIndicator.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Text = KpiText.Label_PreviousIndicatorColor,
                ToolTip = KpiText.ToolTip_PreviousIndicatorColor,
                Group = UserControlText.Group_GaugeColors,
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(previousIndicatorColor);

            ColorButton targetIndicatorColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.TargetIndicator)
            {
                Name = typeof(Colors.TargetIndicator),
                ThemeComponentName = Gauge.TargetIndicator.ToString(),
                SortOrder = 65,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.TargetIndicatorColor.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Text = KpiText.Label_TargetIndicatorColor,
                ToolTip = KpiText.ToolTip_TargetIndicatorColor,
                Group = UserControlText.Group_GaugeColors,
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(targetIndicatorColor);

            // Uses the ShowTicks XAML also used for the tick label toggle and the medium ticks
            // spin edit, here with the variable color parameter.
            ColorButton tickMarksColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.TickMarksColor)
            {
                Name = typeof(Colors.TickMarks),
                ThemeComponentName = Gauge.TickMarksColor.ToString(),
                SortOrder = 66,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.ShowTicks.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Text = KpiText.Label_TickMarksColor,
                ToolTip = KpiText.ToolTip_TickMarksColor,
                Group = UserControlText.Group_GaugeColors,
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(tickMarksColor);

            ColorButton additionalIndicatorColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.AdditionalIndicatorAccent)
            {
                Name = typeof(Colors.AdditionalIndicator),
                ThemeComponentName = Gauge.AdditionalIndicatorAccent.ToString(),
                SortOrder = 67,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.AdditionalIndicatorAccent.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Text = KpiText.Label_AdditionalIndicatorAccent,
                ToolTip = KpiText.ToolTip_AdditionalIndicatorAccent,
                Group = UserControlText.Group_GaugeColors,
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(additionalIndicatorColor);

            ColorButton tickCaptionColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, Gauge.LabelColor)
            {
                Name = typeof(Colors.TickMarks),
                ThemeComponentName = Gauge.LabelColor.ToString(),
                SortOrder = 70,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.LabelColor.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                Text = KpiText.Label_TickCaptionColor,
                ToolTip = KpiText.ToolTip_TickCaptionColor,
                Group = UserControlText.Group_GaugeColors,
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(tickCaptionColor);

            // The first of the three numeric indicator colors. They switch to the NumericIndicator
            // alias for their keys and use Group_NumericStyle, so they form a separate group after
            // the gauge colors.
            ColorButton numericInnerBackgroundColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, NumericIndicator.BackgroundColor1)
            {
                Name = typeof(Colors.NumericInnerBackground),
                ThemeComponentName = NumericIndicator.BackgroundColor1.ToString(),
                Text = KpiText.Label_NumericInnerBackground,
                ToolTip = KpiText.ToolTip_NumericInnerBackground,
                Group = UserControlText.Group_NumericStyle,
                SortOrder = 81,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.NumericBackground1.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(numericInnerBackgroundColor);

            ColorButton numericOuterBackgroundColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, NumericIndicator.BackgroundColor2)
            {
                Name = typeof(Colors.NumericOuterBackground),
                ThemeComponentName = NumericIndicator.BackgroundColor2.ToString(),
                Text = KpiText.Label_NumericOuterBackground,
                ToolTip = KpiText.ToolTip_NumericOuterBackground,
                Group = UserControlText.Group_NumericStyle,
                SortOrder = 82,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Images.NumericBackground2.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(numericOuterBackgroundColor);

            // The digit color icon comes from a shared formatting XAML under UserControls.Images
            // rather than the KPI image folder.
            ColorButton digitColor = new ColorButton(EventHandlerLocation.Server, kpiThemeManager, NumericIndicator.DigitColor)
            {
                Name = typeof(Colors.Digit),
                ThemeComponentName = NumericIndicator.DigitColor.ToString(),
                Text = KpiText.Label_DigitColor,
                ToolTip = KpiText.ToolTip_DigitColor,
                Group = UserControlText.Group_NumericStyle,
                SortOrder = 83,
                ImageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.Images.FormattingFontColor.xaml",
                                                                new UrlParameter("Size", "32"), ColorButton.VariableColorParameter),
                IconName = (string)IconNames.BackgroundColor
            };
            tabColors.Items.Add(digitColor);

            // The filled tab is returned as its PelvazoOptionItemBase so Items can yield it next
            // to the other two.
            return tabColors;
        }
    }
}
