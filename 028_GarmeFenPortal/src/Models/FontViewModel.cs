/*
 * Font data for views: family, CSS style, URIs keyed by format, and Unicode ranges.
 */
using System.Collections.Generic;
using GarmeFen.Core.Fonts;

namespace GarmeFen.Portal.Models;

public class FontViewModel
{
    public string? FontFamily;
    public FontCssStyle FontCssStyle;
    public IDictionary<string, string>? UriForFormat;
    public IEnumerable<string>? UnicodeRange;
}
