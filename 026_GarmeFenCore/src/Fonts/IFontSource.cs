/*
 * Lists all fonts and fetches a single font format by its id.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Fonts;

public interface IFontSource
{
    IEnumerable<IFont> AllFonts { get; }
    IFontFormat GetFont(string id);
}
