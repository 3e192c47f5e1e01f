using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// The resource carrying the given unique id (the fixed id system folders are found by).
/// </summary>
public class UniqueIdFilter : SearchFilterBase
{
    private readonly string _uniqueId;

    public UniqueIdFilter(string uniqueId)
    {
        _uniqueId = uniqueId;
    }

    protected override string XQuery => ResourcePropertiesNode + "[@UniqueId = {0}]";

    protected override IEnumerable<object> Parameters => new object[] { _uniqueId };

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        string.Equals(resourceProperties.UniqueId, _uniqueId, StringComparison.Ordinal);
}
