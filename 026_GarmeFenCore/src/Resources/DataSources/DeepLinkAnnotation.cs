/*
 * Immutable record pairing a URL string with a read-only list of format attribute strings.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.DataSources
{
    /// <summary>
    /// Record equality compares the attribute list by reference, not by contents.
    /// </summary>
    public record DeepLinkAnnotation(string Url, IReadOnlyList<string> FormatAttributes);
}
