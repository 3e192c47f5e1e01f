namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum Cell
  {
    [ColorComponent] BackgroundColor,
    [ColorComponent] BorderColor,
    [LengthComponent] BorderWidth,
    /// <summary>
    /// Has no component attribute, unlike the other border members.
    /// </summary>
    BorderStyle,
    [ColorComponent] ScrollBarForeColor,
    [ColorComponent] ScrollBarBackColor,
    /// <summary>
    /// Space between cells, while ContentPadding is space inside a cell.
    /// </summary>
    [LengthComponent] Spacing,
    [LengthComponent] ContentPadding,
    /// <summary>
    /// Guide images for the sides of a dashboard cell and for its actions.
    /// </summary>
    [ImageComponent] LeftGuideImage,
    [ImageComponent] RightGuideImage,
    [ImageComponent] TopGuideImage,
    [ImageComponent] BottomGuideImage,
    [ImageComponent] InsertResourceGuideImage,
    [ImageComponent] AddDrillAcrossGuideImage,
    [ImageComponent] SlicerGuideImage,
    [ImageComponent] SlicedGuideImage
  }
}
