using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources whose name (default culture value) contains the given text, compared without case.
/// Written from its callers (the resource explorer's flat search, <see cref="SearchFilterGenerator"/>).
/// </summary>
public class ResourceTextFilter : SearchFilterBase
{
    private readonly string _text;

    public ResourceTextFilter(string text)
    {
        _text = text;
    }

    protected override string XQuery => ResourcePropertiesNode + "/r:Name[contains(lower-case(@DefaultCultureValue), lower-case({0}))]";

    protected override IEnumerable<object> Parameters => new object[] { _text };

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        resourceProperties.Name?.DefaultCultureValue?.IndexOf(_text, StringComparison.OrdinalIgnoreCase) >= 0;
}
