namespace GarmeFen.Resources.Themes
{
  /// <summary>
  /// Whether an adjustment is applied relative to the current value or as an absolute value.
  /// </summary>
  public enum AdjustmentDirection
  {
    Relative = 0,
    Absolute,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    // Written like Relative (a signed amount).
    Increase
  }
}
