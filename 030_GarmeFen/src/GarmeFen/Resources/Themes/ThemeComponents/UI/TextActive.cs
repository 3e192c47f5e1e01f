/*
 * Holds a single color setting, FontColor, fixed at 0.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    public enum TextActive :int
    {
        [ColorComponent]
        FontColor = 0
    }
}
