namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Scorecards
{
  public enum Header
  {
    /// <summary>
    /// Center image of a scorecard header.
    /// </summary>
    [ImageComponent] CenterImage
  }
}
