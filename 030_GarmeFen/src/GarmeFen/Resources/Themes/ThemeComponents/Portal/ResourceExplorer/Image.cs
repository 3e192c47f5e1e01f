namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.ResourceExplorer
{
    /// <summary>
    /// Image shown while the resource explorer loads a tooltip.
    /// </summary>
    public enum Image :int
    {
        [ImageComponent]
        LoadingTooltipIndicator = 0,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ImageComponent] LoadingImage
    }
}
