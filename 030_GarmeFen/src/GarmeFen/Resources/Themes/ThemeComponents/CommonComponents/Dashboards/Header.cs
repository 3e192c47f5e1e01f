namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum Header
  {
    /// <summary>
    /// Has no component attribute, unlike FontColor and FontSize.
    /// </summary>
    Font,
    [ColorComponent] FontColor,
    [LengthComponent] FontSize,
    FontWeight,
    TextAlignment,
    TextTransform,
    [LengthComponent] Height, // Only used for vertical header text, which is rotated 90 deg. This is the width before rotation, or the height after.
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [LengthComponent] LineHeight,
    TextDecoration
  }
}
