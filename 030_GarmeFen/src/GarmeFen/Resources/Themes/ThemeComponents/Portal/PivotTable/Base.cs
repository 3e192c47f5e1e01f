/*
 * Pivot table base style keys, with captions localized through CellSetResourceText rather than
 * ThemeText. Attributes mark the colors, the font face and the lengths.
 */
using GarmeFen.Resources.CellSets;
using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable
{
  [LocalizableEnum(typeof(CellSetResourceText))]
  public enum Base
  {
    [ColorComponent] BackgroundColor,
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    [ColorComponent] FontColor,
    /// <summary>
    /// FontWeight, FontStyle, TextDecoration and TextAlign carry no component attribute.
    /// </summary>
    FontWeight,
    FontStyle,
    [LengthComponent] Margin,
    TextDecoration,
    TextAlign,

    // Added for handling deprecated border tables in favor of distinctly configurable borders!
    [LengthComponent] TopBorderWidth,
    [LengthComponent] LeftBorderWidth,
    [LengthComponent] VerticalBorderWidth,
    [LengthComponent] HorizontalBorderWidth,

    [ColorComponent] TopBorderColor,
    [ColorComponent] LeftBorderColor,
    [ColorComponent] VerticalBorderColor,
    [ColorComponent] HorizontalBorderColor,

    /// <summary>
    /// The four border style keys are unattributed, unlike the width and color keys above them.
    /// </summary>
    TopBorderStyle,
    LeftBorderStyle,
    VerticalBorderStyle,
    HorizontalBorderStyle,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] BorderColor,
    [ColorComponent] BorderColorMajorMaster,
    [ColorComponent] BorderColorMaster,
    [LengthComponent] BorderWid2,
    [LengthComponent] BorderWid3,
    [LengthComponent] BorderWid4,
    [LengthComponent] BorderWth,
    [ColorComponent] MajorBorderColor,
    [LengthComponent] Padding,
    [ColorComponent] SubtotalBackgroundColor,
    /// <summary>
    /// mWid2 to mWth carry no component attribute, unlike the LengthComponent keys BorderWid2 to
    /// BorderWth.
    /// </summary>
    mWid2,
    mWid3,
    mWid4,
    mWth
  }
}
