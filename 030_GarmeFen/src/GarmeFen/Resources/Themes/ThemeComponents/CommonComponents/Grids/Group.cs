using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids
{
  /// <summary>
  /// Captions come from ThemeText.
  /// </summary>
  [LocalizableEnum(typeof(ThemeText))]
  public enum Group
  {
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    /// <summary>
    /// Has no component attribute.
    /// </summary>
    TextDecoration,
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor,
    [LengthComponent] Margin,
    TextAlign,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    Border,
    [LengthComponent] RightPadding
  }
}
