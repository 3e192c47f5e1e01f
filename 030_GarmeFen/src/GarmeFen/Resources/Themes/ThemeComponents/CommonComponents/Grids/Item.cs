/*
 * Grid item styling keys, with captions localized through ThemeText. Each member's attribute marks
 * it as a font face, a length or a color.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids
{
  [LocalizableEnum(typeof(ThemeText))]
  public enum Item
  {
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    [ColorComponent] FontColor,
    /// <summary>
    /// The weight, style, decoration and alignment keys, SelectedFontWeight included, carry no
    /// component attribute.
    /// </summary>
    FontWeight,
    FontStyle,
    TextDecoration,
    [ColorComponent] BackgroundColor,
    SelectedFontWeight,
    [ColorComponent] SelectedFontColor,
    [ColorComponent] SelectedBackgroundColor,
    [LengthComponent] Margin,
    TextAlign,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] ActiveBorder,
    [ColorComponent] ActiveFontColor,
    Border,
    [LengthComponent] RightPadding,
    WhiteSpace
  }
}
