namespace GarmeFen.Resources.Themes
{
  /// <summary>
  /// Whether an adjustment is applied relative to the current value or as an absolute value.
  /// </summary>
  public enum AdjustmentDirection
  {
    Relative = 0,
    Absolute
  }
}
