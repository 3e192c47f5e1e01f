/*
 * Numbers the code-input font size and face as 0 and 1.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    public enum CodeInput :int
    {
        [LengthComponent]
        FontSize = 0,
        [FontFaceComponent]
        FontFace = 1
    }
}
