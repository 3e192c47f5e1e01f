using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources carrying a tag that contains the given text, compared without case (the resource explorer's tag search;
/// <see cref="ExactTagFilter"/> matches a whole tag).
/// </summary>
public class TagLikeFilter : SearchFilterBase
{
    private readonly string _tag;

    public TagLikeFilter(string tag)
    {
        _tag = tag;
    }

    // TagsUpper holds the tags comma-separated and upper-cased.
    protected override string XQuery => ResourcePropertiesNode + "[contains(@TagsUpper, {0})]";

    protected override IEnumerable<object> Parameters => new object[] { _tag.ToUpperInvariant() };

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        resourceProperties.TagList.Any(tag => tag.IndexOf(_tag, StringComparison.OrdinalIgnoreCase) >= 0);
}
