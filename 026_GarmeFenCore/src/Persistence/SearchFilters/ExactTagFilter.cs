using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources carrying the given tag as one of their tags (the whole tag, compared without case).
/// </summary>
public class ExactTagFilter : SearchFilterBase
{
    private readonly string _tag;

    public ExactTagFilter(string tag)
    {
        _tag = tag;
    }

    // TagsUpper holds the tags comma-separated and upper-cased; commas around both sides make the
    // match a whole tag.
    protected override string XQuery => ResourcePropertiesNode + "[contains(concat(\",\", @TagsUpper, \",\"), concat(\",\", {0}, \",\"))]";

    protected override IEnumerable<object> Parameters => new object[] { _tag.ToUpperInvariant() };

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        resourceProperties.TagList.Contains(_tag, StringComparer.OrdinalIgnoreCase);
}
