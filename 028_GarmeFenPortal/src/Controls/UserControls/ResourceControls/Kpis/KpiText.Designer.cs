namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis
{
    /// <summary>
    /// Texts of the KPI designer (ribbon options, gauge and colour settings, pins and anchors), read from the embedded KpiText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText.resources).
    /// </summary>
    public class KpiText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal KpiText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText", typeof(KpiText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_Actual => ResourceManager.GetString("Label_Actual", Culture);
        public static string Label_ActualIndicatorColor => ResourceManager.GetString("Label_ActualIndicatorColor", Culture);
        public static string Label_AdditionalIndicatorAccent => ResourceManager.GetString("Label_AdditionalIndicatorAccent", Culture);
        public static string Label_Anchor => ResourceManager.GetString("Label_Anchor", Culture);
        public static string Label_Background => ResourceManager.GetString("Label_Background", Culture);
        public static string Label_BestCaseColor => ResourceManager.GetString("Label_BestCaseColor", Culture);
        public static string Label_ColorsTab => ResourceManager.GetString("Label_ColorsTab", Culture);
        public static string Label_DependentConditionalEvents => ResourceManager.GetString("Label_DependentConditionalEvents", Culture);
        public static string Label_DependentConditionalEventsWarning => ResourceManager.GetString("Label_DependentConditionalEventsWarning", Culture);
        public static string Label_DigitColor => ResourceManager.GetString("Label_DigitColor", Culture);
        public static string Label_GaugeOptions => ResourceManager.GetString("Label_GaugeOptions", Culture);
        public static string Label_GaugeTheme => ResourceManager.GetString("Label_GaugeTheme", Culture);
        public static string Label_InlineKpiDisplay => ResourceManager.GetString("Label_InlineKpiDisplay", Culture);
        public static string Label_InlineKpiGauge => ResourceManager.GetString("Label_InlineKpiGauge", Culture);
        public static string Label_InlineKpiStatusIcon => ResourceManager.GetString("Label_InlineKpiStatusIcon", Culture);
        public static string Label_InlineKpiTrend => ResourceManager.GetString("Label_InlineKpiTrend", Culture);
        public static string Label_InnerBackground => ResourceManager.GetString("Label_InnerBackground", Culture);
        public static string Label_LegendPlacement => ResourceManager.GetString("Label_LegendPlacement", Culture);
        public static string Label_NumericInnerBackground => ResourceManager.GetString("Label_NumericInnerBackground", Culture);
        public static string Label_NumericOuterBackground => ResourceManager.GetString("Label_NumericOuterBackground", Culture);
        public static string Label_Other => ResourceManager.GetString("Label_Other", Culture);
        public static string Label_OtherPrevious => ResourceManager.GetString("Label_OtherPrevious", Culture);
        public static string Label_OtherPreviousWithName => ResourceManager.GetString("Label_OtherPreviousWithName", Culture);
        public static string Label_OuterBackground => ResourceManager.GetString("Label_OuterBackground", Culture);
        public static string Label_ParallelLevel => ResourceManager.GetString("Label_ParallelLevel", Culture);
        public static string Label_ParallelMember => ResourceManager.GetString("Label_ParallelMember", Culture);
        public static string Label_PreviousIndicatorColor => ResourceManager.GetString("Label_PreviousIndicatorColor", Culture);
        public static string Label_PreviousMember => ResourceManager.GetString("Label_PreviousMember", Culture);
        public static string Label_ShowTicksCaption => ResourceManager.GetString("Label_ShowTicksCaption", Culture);
        public static string Label_Target => ResourceManager.GetString("Label_Target", Culture);
        public static string Label_TargetIndicatorColor => ResourceManager.GetString("Label_TargetIndicatorColor", Culture);
        public static string Label_TickCaptionColor => ResourceManager.GetString("Label_TickCaptionColor", Culture);
        public static string Label_TickMarksColor => ResourceManager.GetString("Label_TickMarksColor", Culture);
        public static string Label_ToggleAnchor => ResourceManager.GetString("Label_ToggleAnchor", Culture);
        public static string Label_ToggleNumericShow => ResourceManager.GetString("Label_ToggleNumericShow", Culture);
        public static string Label_WorstCaseColor => ResourceManager.GetString("Label_WorstCaseColor", Culture);
        public static string LegendLabel_Previous => ResourceManager.GetString("LegendLabel_Previous", Culture);
        public static string ToolTip_ActualIndicatorColor => ResourceManager.GetString("ToolTip_ActualIndicatorColor", Culture);
        public static string ToolTip_AddConstantAnchor => ResourceManager.GetString("ToolTip_AddConstantAnchor", Culture);
        public static string ToolTip_AddConstantOtherPin => ResourceManager.GetString("ToolTip_AddConstantOtherPin", Culture);
        public static string ToolTip_AddConstantTarget => ResourceManager.GetString("ToolTip_AddConstantTarget", Culture);
        public static string ToolTip_AddOtherPin => ResourceManager.GetString("ToolTip_AddOtherPin", Culture);
        public static string ToolTip_AddTarget => ResourceManager.GetString("ToolTip_AddTarget", Culture);
        public static string ToolTip_AdditionalIndicatorAccent => ResourceManager.GetString("ToolTip_AdditionalIndicatorAccent", Culture);
        public static string ToolTip_BestCaseColor => ResourceManager.GetString("ToolTip_BestCaseColor", Culture);
        public static string ToolTip_DecimalDigitCount => ResourceManager.GetString("ToolTip_DecimalDigitCount", Culture);
        public static string ToolTip_DigitColor => ResourceManager.GetString("ToolTip_DigitColor", Culture);
        public static string ToolTip_GaugeStyle => ResourceManager.GetString("ToolTip_GaugeStyle", Culture);
        public static string ToolTip_HistoryPoints => ResourceManager.GetString("ToolTip_HistoryPoints", Culture);
        public static string ToolTip_InnerBackground => ResourceManager.GetString("ToolTip_InnerBackground", Culture);
        public static string ToolTip_LabelFontSize => ResourceManager.GetString("ToolTip_LabelFontSize", Culture);
        public static string ToolTip_LabelTicks => ResourceManager.GetString("ToolTip_LabelTicks", Culture);
        public static string ToolTip_MediumTicksCount => ResourceManager.GetString("ToolTip_MediumTicksCount", Culture);
        public static string ToolTip_MinorTicksCount => ResourceManager.GetString("ToolTip_MinorTicksCount", Culture);
        public static string ToolTip_NumericInnerBackground => ResourceManager.GetString("ToolTip_NumericInnerBackground", Culture);
        public static string ToolTip_NumericOuterBackground => ResourceManager.GetString("ToolTip_NumericOuterBackground", Culture);
        public static string ToolTip_OuterBackground => ResourceManager.GetString("ToolTip_OuterBackground", Culture);
        public static string ToolTip_ParallelMember => ResourceManager.GetString("ToolTip_ParallelMember", Culture);
        public static string ToolTip_PreviousIndicatorColor => ResourceManager.GetString("ToolTip_PreviousIndicatorColor", Culture);
        public static string ToolTip_PreviousMember => ResourceManager.GetString("ToolTip_PreviousMember", Culture);
        public static string ToolTip_ShowTicksCaption => ResourceManager.GetString("ToolTip_ShowTicksCaption", Culture);
        public static string ToolTip_TargetIndicatorColor => ResourceManager.GetString("ToolTip_TargetIndicatorColor", Culture);
        public static string ToolTip_TickCaptionColor => ResourceManager.GetString("ToolTip_TickCaptionColor", Culture);
        public static string ToolTip_TickMarksColor => ResourceManager.GetString("ToolTip_TickMarksColor", Culture);
        public static string ToolTip_ToggleAnchor => ResourceManager.GetString("ToolTip_ToggleAnchor", Culture);
        public static string ToolTip_ToggleNumericShow => ResourceManager.GetString("ToolTip_ToggleNumericShow", Culture);
        public static string ToolTip_WorstCaseColor => ResourceManager.GetString("ToolTip_WorstCaseColor", Culture);
        public static string ToolTip_ZoomFactor => ResourceManager.GetString("ToolTip_ZoomFactor", Culture);
        public static string Tooltip_LegendPlacement => ResourceManager.GetString("Tooltip_LegendPlacement", Culture);
        public static string Tooltip_ParallelLevel => ResourceManager.GetString("Tooltip_ParallelLevel", Culture);
        public static string Tooltip_ResetGaugeCaption => ResourceManager.GetString("Tooltip_ResetGaugeCaption", Culture);
        public static string Tooltip_ToggleLessIsBetter => ResourceManager.GetString("Tooltip_ToggleLessIsBetter", Culture);
        public static string Warning_InvalidAnchor => ResourceManager.GetString("Warning_InvalidAnchor", Culture);
        public static string resources => ResourceManager.GetString("resources", Culture);
    }
}
