/*
 * Declares generating client tooltips keyed by string, from a text collection provider and a
 * culture, with an optional help URL context key.
 */
using System.Collections.Generic;
using System.Globalization;
using GarmeFen.Core;

namespace Pelvazo.Web.Core.Tooltips
{
    public interface ITooltipsGenerator
    {
        IReadOnlyDictionary<string, ClientTooltip> Generate(ITextCollectionProvider textCollectionProvider, CultureInfo culture, string helpUrlContextKey = null);
    }
}
