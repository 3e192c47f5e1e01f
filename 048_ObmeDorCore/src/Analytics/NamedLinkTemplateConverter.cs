/*
 * Shares one compiled regex for {Name} tokens, where a name starts with a letter or underscore,
 * and lists token names in template order.
 */
using System.Text.RegularExpressions;

namespace ObmeDor.Core.Analytics;

public static class NamedLinkTemplateConverter
{
    public static readonly Regex TokenRegex = new( @"\{(?<name>[A-Za-z_]\w*)\}", RegexOptions.Compiled );

    public static IReadOnlyList<string> ExtractTokens( string templateUrl )
        => TokenRegex.Matches( templateUrl ).Cast<Match>().Select( m => m.Groups[ "name" ].Value ).ToArray();
}
