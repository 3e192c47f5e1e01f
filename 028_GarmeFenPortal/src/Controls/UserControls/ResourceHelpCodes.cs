/*
 * Compile-time string keys for help topics, grouped by area: general resource settings, analysis,
 * chart, dashboard, table and calculated-member settings. Most values follow the pattern T_, then
 * the area, then the topic, but a constant's name does not always spell out its value, so callers
 * should use the constant rather than rebuild the string. Because these are const fields, each
 * value is copied into every compiled use, so a changed value only takes effect once the code that
 * uses it is rebuilt. The class is internal, so only this assembly, or assemblies it grants access
 * to, can reference these keys.
 */
namespace GarmeFen.Portal.Controls.UserControls
{
    internal static class ResourceHelpCodes
    {
        /// <summary>
        /// General topics shared across resource types: theme, title editing, palette and inline
        /// slicers. ShowSlicersInline has no area segment, unlike the three above it.
        /// </summary>
        public const string ResourceTheme = "T_Resource_Theme";
        public const string EditResourceTitle = "T_Resource_EditTitle";
        public const string ResourcePalette = "T_Resource_Palette";
        public const string ShowSlicersInline = "T_ShowSlicersInline";

        /// <summary>
        /// Analysis topics, including print-design sub-topics and aggregate positions.
        /// TableResetStructure sits in this group but carries the Table area segment.
        /// </summary>
        public const string AnalysisPrintDesign = "T_Analysis_PrintDesign";
        public const string TableResetStructure = "T_Table_ResetStructure";
        public const string AnalysisColumnSummaries = "T_Analysis_ColumnSummaries";
        public const string AnalysisChart = "T_Analysis_Chart";
        public const string AnalysisTable = "T_Analysis_Table";
        public const string AnalysisRowSummaries = "T_Analysis_RowSummaries";
        public const string AnalysisRemoveSignFlipping = "T_Analysis_RemoveSignFlipping";
        public const string AnalysisDefaultDrillThrough = "T_Analysis_DefaultDrillThrough";
        public const string AnalysisTranspose = "T_Analysis_Transpose";
        public const string AnalysisAggregatePosition = "T_Analysis_AggregatePosition";
        /// <summary>
        /// The three aggregate choices add an extra segment, T_Analysis_Aggregate_ followed by the
        /// choice, while AnalysisAggregatePosition keeps a single combined segment.
        /// </summary>
        public const string AnalysisAggregateDefault = "T_Analysis_Aggregate_Default";
        public const string AnalysisAggregateFirst = "T_Analysis_Aggregate_First";
        public const string AnalysisAggregateLast = "T_Analysis_Aggregate_Last";
        /// <summary>
        /// Column and row filters are separate keys, just as column and row summaries are above.
        /// </summary>
        public const string AnalysisColumnFilters = "T_Analysis_ColumnFilters";
        public const string AnalysisRowFilters = "T_Analysis_RowFilters";
        public const string AnalysisPrintDesignMargins = "T_Analysis_PrintDesignMargins";
        public const string AnalysisPrintDesignOrientation = "T_Analysis_PrintDesignOrientation";
        public const string AnalysisPrintDesignPageSize = "T_Analysis_PrintDesignPageSize";
        public const string AnalysisPrintDesignPageNumbers = "T_Analysis_PrintDesignPageNumbers";
        public const string AnalysisBreakHierarchy = "T_Analysis_BreakHierarchy";

        /// <summary>
        /// Chart topics for chart type, data selection, series, selection styling, markers, labels
        /// and per-axis settings.
        /// </summary>
        public const string ChartChartType = "T_Chart_ChartType";
        /// <summary>
        /// The value spells SubTitle with a capital T, unlike the constant name.
        /// </summary>
        public const string ChartSubtitle = "T_Chart_SubTitle";
        public const string ChartSelectData = "T_Chart_SelectData";
        public const string ChartSwapSeries = "T_Chart_SwapSeries";
        public const string ChartSubtotalsAsTotals = "T_Chart_SubtotalsAsTotals";
        public const string ChartSmallMultiples = "T_Chart_SmallMultiples";
        public const string ChartResetOptions = "T_Chart_ResetOptions";
        public const string ChartAxes = "T_Chart_Axes";
        public const string ChartAxesGrid = "T_Chart_AxesGrid";
        public const string ChartLegendPlacement = "T_Chart_LegendPlacement";
        public const string ChartSelectionColor = "T_Chart_SelectionColor";
        public const string ChartSeriesChartType = "T_Chart_SeriesChartType";
        public const string ChartSelectionSize = "T_Chart_SelectionSize";
        public const string ChartSelectionStyle = "T_Chart_SelectionStyle";
        public const string ChartMarkerType = "T_Chart_MarkerType";
        public const string ChartTransparent = "T_Chart_Transparent";
        public const string ChartExplodePie = "T_Chart_ExplodePie";
        public const string ChartUsePivotFormatting = "T_Chart_UsePivotFormatting";
        public const string ChartWaterfallChartsColor = "T_Chart_WaterfallChartsColor";
        public const string ChartMinimumSize = "T_Chart_MinimumSize";
        public const string ChartLabels = "T_Chart_Labels";
        public const string ChartAxisFormatting = "T_Chart_AxisFormatting";
        /// <summary>
        /// Every axis topic shares the T_Chart_Axis prefix, followed by the topic name.
        /// </summary>
        public const string ChartAxisDisplayTicks = "T_Chart_AxisDisplayTicks";
        public const string ChartAxisShowLabels = "T_Chart_AxisShowLabels";
        public const string ChartAxisLogarithmic = "T_Chart_AxisLogarithmic";
        public const string ChartAxisReversed = "T_Chart_AxisReversed";
        public const string ChartAxisOpposite = "T_Chart_AxisOpposite";
        /// <summary>
        /// AxisAxisTitle and AxisAxisRange repeat Axis in both name and value, so the
        /// prefix-plus-topic pattern still holds.
        /// </summary>
        public const string ChartAxisAxisTitle = "T_Chart_AxisAxisTitle";
        public const string ChartAxisReset = "T_Chart_AxisReset";
        public const string ChartAxisRemove = "T_Chart_AxisRemove";
        public const string ChartAxisAxisRange = "T_Chart_AxisAxisRange";

        /// <summary>
        /// Dashboard topics for title editing, print design, size, titles, background, cell
        /// splitting, inserting and deleting, spacing and padding, cell content, centring, colours,
        /// transparency and image display.
        /// </summary>
        public const string DashboardEditTitle = "T_Dashboard_EditTitle";
        public const string DashboardPrintDesign = "T_Dashboard_PrintDesign";
        public const string DashboardResetPrintDesign = "T_Dashboard_ResetPrintDesign";
        public const string DashboardWidth = "T_Dashboard_Width";
        public const string DashboardHeight = "T_Dashboard_Height";
        public const string DashboardShowTitles = "T_Dashboard_ShowTitles";
        public const string DashboardBackground = "T_Dashboard_Background";
        public const string DashboardClearBackground = "T_Dashboard_ClearBackground";
        public const string DashboardSplit = "T_Dashboard_Split";
        public const string DashboardInsert = "T_Dashboard_Insert";
        public const string DashboardDeleteSelectedCells = "T_Dashboard_DeleteSelectedCells";
        public const string DashboardEqualize = "T_Dashboard_Equalize";
        public const string DashboardCellPadding = "T_Dashboard_CellPadding";
        public const string DashboardCellSpacing = "T_Dashboard_CellSpacing";
        public const string DashboardRenameCell = "T_Dashboard_RenameCell";
        public const string DashboardClearContents = "T_Dashboard_ClearContents";
        public const string DashboardCenterHorizontally = "T_Dashboard_CenterHorizontally";
        public const string DashboardCenterVertically = "T_Dashboard_CenterVertically";
        public const string DashboardBackgroundColor = "T_Dashboard_BackgroundColor";
        public const string DashboardForegroundColor = "T_Dashboard_ForegroundColor";
        public const string DashboardTransparency = "T_Dashboard_Transparency";
        public const string DashboardImageDisplay = "T_Dashboard_ImageDisplay";

        /// <summary>
        /// Table topics for sorting and ordering, number style, red negatives, freezing panes,
        /// paging, member gradient, alignment, fonts, colours, margins and borders.
        /// </summary>
        public const string TableRemoveSorting = "T_Table_RemoveSorting";
        public const string TableRemoveOrdering = "T_Table_RemoveOrdering";
        /// <summary>
        /// The value ends in NumberStyle while the constant is named NumberFormat.
        /// </summary>
        public const string TableNumberFormat = "T_Table_NumberStyle";
        public const string TableRedNegatives = "T_Table_RedNegatives";
        public const string TableFreezePanes = "T_Table_FreezePanes";
        /// <summary>
        /// This value repeats Table in its topic: T_Table_TableSizePerPage.
        /// </summary>
        public const string TableSizePerPage = "T_Table_TableSizePerPage";
        public const string TableHeadersOnly = "T_Table_HeadersOnly";
        public const string TableMemberGradient = "T_Table_MemberGradient";
        public const string TableAlignment = "T_Table_Alignment";
        public const string TableRowBackgroundColor = "T_Table_RowBackgroundColor";
        public const string TableRemovingAndRestoringMembers = "T_Table_RemovingAndRestoringMembers";
        public const string TableFont = "T_Table_Font";
        public const string TableTextAlign = "T_Table_TextAlign";
        public const string TableColor = "T_Table_Color";
        public const string TableClear = "T_Table_Clear";
        public const string TableInternalMargins = "T_Table_InternalMargins";
        public const string TableBorderStyle = "T_Table_BorderStyle";
        public const string TableBorderColor = "T_Table_BorderColor";
        public const string TableBorderWidth = "T_Table_BorderWidth";

        /// <summary>
        /// Calculated-member topics for number format, display units, decimal places, currency
        /// symbol, red negatives, display folder and calculation order.
        /// CalculatedMemberRedNegatives differs from TableRedNegatives only in its area segment.
        /// </summary>
        public const string CalculatedMemberNumberFormat = "T_CalculatedMember_NumberFormat";
        public const string CalculatedMemberDisplayUnits = "T_CalculatedMember_DisplayUnits";
        public const string CalculatedMemberDecimalPlaces = "T_CalculatedMember_DecimalPlaces";
        public const string CalculatedMemberCurrencySymbol = "T_CalculatedMember_CurrencySymbol";
        public const string CalculatedMemberRedNegatives = "T_CalculatedMember_RedNegatives";
        public const string CalculatedMemberDisplayFolder = "T_CalculatedMember_DisplayFolder";
        public const string CalculatedMemberCalculationOrder = "T_CalculatedMember_CalculationOrder";
    }
}
