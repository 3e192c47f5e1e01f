using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources whose name (default culture value) is the given name, compared without case as the database does.
/// </summary>
public class ResourceNameFilter : SearchFilterBase
{
    private readonly string _name;

    public ResourceNameFilter(string name)
    {
        _name = name;
    }

    protected override string GetSqlFilter(string resourceTableAlias) => $"{resourceTableAlias}.ResourceName = {{0}}";

    protected override string XQuery => ResourcePropertiesNode + "/r:Name[lower-case(@DefaultCultureValue) = lower-case({0})]";

    protected override IEnumerable<object> Parameters => new object[] { _name };

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        string.Equals(resourceProperties.Name?.DefaultCultureValue, _name, StringComparison.OrdinalIgnoreCase);
}
