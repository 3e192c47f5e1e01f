/*
 * Numbers a form label's font face, color, size and weight as 0 to 3.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    public enum FormLabel :int
    {
        [FontFaceComponent]
        FontFace = 0,
        [ColorComponent]
        FontColor = 1,
        [LengthComponent]
        FontSize = 2,
        FontWeight = 3
    }
}
