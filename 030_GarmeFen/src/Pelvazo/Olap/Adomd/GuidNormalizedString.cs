/*
 * Replaces each GUID that follows a colon in a text with a numbered token such as :guid(0). The
 * replacement is computed once, on first use, together with a reverse map that lets RevertGuids
 * restore the original text of each token.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Collections;

#endregion

namespace Pelvazo.Olap.Adomd;

public class GuidNormalizedString(string value)
{
    private string? _normalizedString;
    private readonly string _fullText = value;
    private Dictionary<string, string>? _reverseGuidMap;

    private static readonly Regex _remappedGuidRegex = new(@":guid\(\d+\)(?!\]\])", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Matches a colon, optional braces and 36 characters not followed by ]]. NormalizedGuid leaves
    /// the match unchanged when those characters don't parse as a GUID.
    /// </summary>
    private static readonly Regex _trailingGuidRegex = new(@":\{?(.{36})\}?(?!\]\])", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public virtual string RevertGuids(string value)
    {
        EnsureNormalized();
        // Tokens are looked up in the reverse map, so a token this instance never produced throws
        // KeyNotFoundException.
        return _remappedGuidRegex.Replace(value,
                                          match => _reverseGuidMap![match.Value]);
    }

    public override string ToString()
    {
        EnsureNormalized();
        return _normalizedString!;
    }

    private void EnsureNormalized()
    {
        if (_normalizedString is not null)
        {
            return;
        }
        var guidMap = new Dictionary<string, string>();
        // Tokens are numbered by first appearance. With GUIDs g and h, the text
        // [A]:{g}.[B]:h.[C]:{g} becomes [A]:guid(0).[B]:guid(1).[C]:guid(0). The same GUID written
        // with and without braces gets two tokens, since the whole match text is the key.
        _normalizedString = _trailingGuidRegex.Replace(_fullText, m => NormalizedGuid(guidMap, m));

        // In case multiple subscripts point at the same member
        _reverseGuidMap = guidMap.Select(kv => new KeyValuePair<string, string>(kv.Value, kv.Key)).ToDictionary();
    }

    private static string NormalizedGuid(Dictionary<string, string> guidMap, Match match)
    {
        if (!Guid.TryParse(match.Groups[1].Value, out var guid))
        {
            return match.Value;
        }
        return guidMap.GetOrCreateNew(match.Value, () => $":guid({guidMap.Count})");
    }
}
