/*
 * Exposes the names of the fonts that are available.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers
{
    public interface IFontProvider
    {
        IEnumerable<string> AvailableFontNames { get; }
    }
}
