using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Turns a search box expression into store-side filters and the text parts every found name must contain
/// (the resource tree search of ResourceApiController and the resource explorer). Parts are separated by
/// white space; a "quoted phrase" is one part. Each part gives a name-contains filter, so an empty expression
/// gives no filters (its callers then return nothing).
/// </summary>
public class SearchFilterGenerator
{
    private static readonly Regex Part = new("\"(?<p>[^\"]*)\"|(?<p>\\S+)", RegexOptions.Compiled);

    public SearchFilterGenerator(string expression)
    {
        TextSearchParts = Part.Matches(expression ?? string.Empty)
                              .Cast<Match>()
                              .Select(m => m.Groups["p"].Value.Trim())
                              .Where(p => p.Length > 0)
                              .ToArray();
        Filters = TextSearchParts.Select(p => (ISearchFilter)new ResourceTextFilter(p)).ToArray();
    }

    public IEnumerable<ISearchFilter> Filters { get; }

    public IEnumerable<string> TextSearchParts { get; }
}
