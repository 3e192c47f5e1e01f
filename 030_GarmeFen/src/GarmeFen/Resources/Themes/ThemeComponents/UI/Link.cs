/*
 * Numbers a link's color and decoration settings, normal and on hover.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    public enum Link :int
    {
        [ColorComponent]
        FontColor = 0,
        FontDecoration = 1,
        [ColorComponent]
        HoverColor = 2,
        HoverDecoration = 3
    }
}
