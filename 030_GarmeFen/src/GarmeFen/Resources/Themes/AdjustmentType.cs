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
    Alpha
  }
}
