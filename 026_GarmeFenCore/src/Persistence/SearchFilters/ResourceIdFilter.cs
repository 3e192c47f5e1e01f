using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// The resource with the given id (the resource explorer's search finds a resource by a pasted id).
/// </summary>
public class ResourceIdFilter : SearchFilterBase
{
    private readonly Guid _id;

    public ResourceIdFilter(Guid id)
    {
        _id = id;
    }

    protected override string GetSqlFilter(string resourceTableAlias) => $"{resourceTableAlias}.ResourceId = {{0}}";

    protected override string XQuery => ResourcePropertiesNode + "[@Id = {0}]";

    protected override IEnumerable<object> Parameters => new object[] { _id };

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        resourceProperties.Id == _id;
}
