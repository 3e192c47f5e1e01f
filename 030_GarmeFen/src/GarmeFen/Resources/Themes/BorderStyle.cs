using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes
{
  [LocalizableEnum(typeof(ThemeText))]
  public enum BorderStyle
  {
    // Important, these constants must match their parenthetical counterpart in css.
    None = 0,
    /// <summary>
    /// The numeric values are fixed, so reordering or renumbering breaks the match with the css
    /// names.
    /// </summary>
    Solid = 1,
    Double = 2,
    Groove = 3,
    Ridge = 4
  }
}
