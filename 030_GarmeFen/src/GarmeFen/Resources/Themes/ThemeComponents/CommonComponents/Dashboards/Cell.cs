/*
 * Theme keys for dashboard cells. Attributes mark each as a color, a length or an image, and the
 * images include many guide images; BorderStyle is the one key without an attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum Cell
  {
    [ColorComponent] BackgroundColor,
    [ColorComponent] BorderColor,
    [LengthComponent] BorderWidth,
    /// <summary>
    /// Unlike the color and length keys around it, BorderStyle carries no component attribute.
    /// </summary>
    BorderStyle,
    [ColorComponent] ScrollBarForeColor,
    [ColorComponent] ScrollBarBackColor,
    [LengthComponent] Spacing,
    [LengthComponent] ContentPadding,
    /// <summary>
    /// The eight guide image keys run from LeftGuideImage through SlicedGuideImage.
    /// </summary>
    [ImageComponent] LeftGuideImage,
    [ImageComponent] RightGuideImage,
    [ImageComponent] TopGuideImage,
    [ImageComponent] BottomGuideImage,
    [ImageComponent] InsertResourceGuideImage,
    [ImageComponent] AddDrillAcrossGuideImage,
    [ImageComponent] SlicerGuideImage,
    [ImageComponent] SlicedGuideImage,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ImageComponent] AddColumnLeft,
    /// <summary>
    /// The appended keys mix images, colors and lengths, so check each member's attribute rather
    /// than assuming one kind.
    /// </summary>
    [ImageComponent] AddColumnRight,
    [ImageComponent] AddRowDown,
    [ImageComponent] AddRowUp,
    [ColorComponent] Border,
    [LengthComponent] HorizontalSpacing,
    [ColorComponent] HoverBackground,
    [ColorComponent] HoverBorder,
    [ImageComponent] Palette,
    [ColorComponent] PlaceholderBorder,
    [ImageComponent] ReportFilter,
    [ImageComponent] ReportLink,
    [ImageComponent] TextFilter,
    [LengthComponent] VerticalSpacing
  }
}
