/*
 * Numbers plain-text font settings; weight and style carry no component attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.UI
{
    public enum NormalText :int
    {
        [LengthComponent]
        FontSize = 0,
        FontWeight = 1,
        FontStyle = 2,
        [ColorComponent]
        FontColor = 3,
        [FontFaceComponent]
        FontFace = 4
    }
}
