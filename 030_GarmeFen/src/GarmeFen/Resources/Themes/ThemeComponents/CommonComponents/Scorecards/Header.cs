namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Scorecards
{
  public enum Header
  {
    /// <summary>
    /// Center image of a scorecard header.
    /// </summary>
    [ImageComponent] CenterImage,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ImageComponent] BackgroundImage
  }
}
