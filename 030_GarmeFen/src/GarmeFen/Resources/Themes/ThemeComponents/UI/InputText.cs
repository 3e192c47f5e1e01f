namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    /// <summary>
    /// SmallFontSize carries no LengthComponent attribute, unlike FontSize.
    /// </summary>
    public enum InputText :int
    {
        [LengthComponent]
        FontSize = 0,
        SmallFontSize = 1,
        [ColorComponent]
        FontColor = 2,
        [FontFaceComponent]
        FontFace = 3,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [LengthComponent] SuperScriptFontSize
    }
}
