namespace GarmeFen.Resources.Themes
{
  /// <summary>
  /// Which property of a component value an adjustment changes.
  /// </summary>
  public enum AdjustmentType
  {
    Default = 0,
    Saturation,
    Lightness,
    Alpha,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    // A relative lightness change by a percentage (Color.Darken/Lighten); a negative amount turns
    // one into the other.
    Darken,
    Lighten
  }
}
