using System.Collections.Generic;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources whose name contains a word starting with the given text, through SQL Server's full-text index on the
/// resource name (used instead of <see cref="ResourceTextFilter"/> when the debug setting FullTextIndexEnabled is on;
/// the index itself is the database administrator's: no upgrade script creates it). In memory it matches as
/// <see cref="ResourceTextFilter"/> does.
/// </summary>
public class ResourceFullTextIndexFilter : ResourceTextFilter
{
    private readonly string _text;

    public ResourceFullTextIndexFilter(string text) : base(text)
    {
        _text = text;
    }

    protected override string GetSqlFilter(string resourceTableAlias) => $"CONTAINS({resourceTableAlias}.ResourceName, {{0}})";

    // A prefix term: the text quoted (inner quotes doubled) with a trailing asterisk.
    protected override IEnumerable<object> Parameters => new object[] { "\"" + _text.Replace("\"", "\"\"") + "*\"" };
}
