/*
 * Three brand color keys, with captions localized through ThemeText.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents
{
  [LocalizableEnum(typeof(ThemeText))]
  public enum Branding
  {
    [ColorComponent] DarkBrandColor,
    [ColorComponent] LightHighlightColor,
    [ColorComponent] DarkHighlightColor
  }
}
