/*
 * Text decoration choices valued 0 to 3, with captions localized through ThemeText.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents
{
  [LocalizableEnum(typeof(ThemeText))]
  public enum TextDecoration
  {
    None,
    Underline,
    OverLine,
    LineThrough
  }
}
