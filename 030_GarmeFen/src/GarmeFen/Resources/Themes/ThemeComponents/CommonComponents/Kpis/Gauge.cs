/*
 * Theme keys for KPI gauges. Color keys carry ColorComponent, while the font size, tick mark,
 * digit, zoom and legend keys carry no attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis
{
  public enum Gauge
  {
    [ColorComponent] BackgroundColor1,
    [ColorComponent] BackgroundColor2,
    [ColorComponent] ActualIndicator,
    [ColorComponent] PreviousIndicator,
    [ColorComponent] TargetIndicator,
    [ColorComponent] AdditionalIndicatorAccent,
    [ColorComponent] LabelColor,
    [ColorComponent] TickMarksColor,
    /// <summary>
    /// Unlike FontSize keys in other component enums, this FontSize has no LengthComponent.
    /// </summary>
    FontSize,
    [ColorComponent] WorstCaseColor,
    [ColorComponent] BestCaseColor,
    MajorTickMarks,
    MediumTickMarks,
    MinorTickMarks,
    DecimalDigits,
    ZoomFactor,
    LegendPlacement,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Background,
    [ColorComponent] DataColor,
    [ColorComponent] GradientEndColor,
    [ColorComponent] GradientStartColor,
    [ColorComponent] HighValue,
    /// <summary>
    /// The appended legend border and icon keys and Thickness carry no attribute.
    /// </summary>
    LegendBorderPadding,
    LegendBorderRadius,
    LegendBorderWidth,
    LegendIconHeight,
    LegendIconWidth,
    [ColorComponent] LowValue,
    [ColorComponent] NeedleBorderColor,
    [ColorComponent] NeedleColor,
    Thickness,
    [ColorComponent] TitleFontColor
  }
}
