namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    /// <summary>
    /// LineColor is kept separate from the two font colors.
    /// </summary>
    public enum FlatTab :int
    {
        [LengthComponent]
        FontSize = 0,
        FontWeight = 1,
        [ColorComponent]
        FontColor = 2,
        [ColorComponent]
        ActiveFontColor = 3,
        [ColorComponent]
        LineColor = 4,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ColorComponent] SelectedBackground
    }
}
