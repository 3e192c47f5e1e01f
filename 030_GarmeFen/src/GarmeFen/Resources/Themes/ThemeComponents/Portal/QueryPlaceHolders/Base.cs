namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.QueryPlaceHolders
{
    /// <summary>
    /// Styles the tab strip above the query placeholders.
    /// </summary>
    public enum Base :int
    {
        [LengthComponent]
        FontSize = 0,
        [ColorComponent]
        FontColor = 1,
        [ColorComponent]
        ActiveTabFontColor = 2,
        [ColorComponent]
        LineColor = 3,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ColorComponent] Background,
        [ColorComponent] BackgroundHover,
        [ColorComponent] Border,
        [LengthComponent] Text
    }
}
