/*
 * Chart theme keys grouped under the inline headings. Attributes tag the colors, lengths, font
 * faces and images, while the placement and weight keys carry none.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum Chart
  {
    // LEGEND
    LegendPlacement,

    // AXIS
    [FontFaceComponent] LabelFontFace,
    [LengthComponent] LabelFontSize,

    // COLOR
    [ColorComponent] AxisMajorGridLineColor,
    [ColorComponent] AxisMinorGridLineColor,
    [ColorComponent] AxisLineColor,
    [ColorComponent] AxisLabelColor,
    [ColorComponent] AxisTitleColor,
    [ColorComponent] LegendFontColor,
    [ColorComponent] LegendHeaderFontColor,
    /// <summary>
    /// LegendHeaderFontWeight sits in the color group yet has no attribute, so it is not a color
    /// key.
    /// </summary>
    LegendHeaderFontWeight,
    [ColorComponent] PieLabelColor,
    [ColorComponent] ShadowColor,
    /// <summary>
    /// Series1 to Series6 are six consecutive color keys whose values follow declaration order.
    /// </summary>
    [ColorComponent] Series1,
    [ColorComponent] Series2,
    [ColorComponent] Series3,
    [ColorComponent] Series4,
    [ColorComponent] Series5,
    [ColorComponent] Series6,
    [ColorComponent] LightDataLabelColor,
    [ColorComponent] DarkDataLabelColor,

    // Warning Icon
    [ImageComponent] WarningIcon,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] ActiveFontColor,
    /// <summary>
    /// ActiveFontWeight is the only appended key without an attribute.
    /// </summary>
    ActiveFontWeight,
    [ColorComponent] BackgroundColour,
    [ColorComponent] ContrastColour,
    [ColorComponent] FontColor,
    [FontFaceComponent] FontFamily,
    [LengthComponent] FontSize,
    [ColorComponent] InactiveFontColor,
    [ImageComponent] NoDataImage,
    [ColorComponent] PlotBorderColour,
    [ColorComponent] TitleFontColor
  }
}
