/*
 * Same three settings and numbers as Title: size, weight and color.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    public enum Subtitle :int
    {
        [LengthComponent]
        FontSize = 0,
        FontWeight = 1,
        [ColorComponent]
        FontColor = 2
    }
}
