/*
 * Describes one font family and CSS style with its available formats and Unicode ranges.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Fonts;

public interface IFont
{
    string FontFamily { get; }
    FontCssStyle FontCssStyle { get; }
    IEnumerable<IFontFormat> Formats { get; }
    IEnumerable<string> UnicodeRange { get; }
}
