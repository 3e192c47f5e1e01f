namespace GarmeFen.Core.Fonts;

/// <summary>
/// The CSS font-style and font-weight a font face is declared with (e.g. "normal", "400").
/// </summary>
public class FontCssStyle
{
    public FontCssStyle(string fontStyle, string fontWeight)
    {
        FontStyle = fontStyle;
        FontWeight = fontWeight;
    }

    public string FontStyle { get; }

    public string FontWeight { get; }
}
