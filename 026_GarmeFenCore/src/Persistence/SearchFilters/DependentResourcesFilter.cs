using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources that refer to the given resource (its id among the references in their search metadata).
/// </summary>
public class DependentResourcesFilter : SearchFilterBase
{
    private readonly Guid _resourceId;

    public DependentResourcesFilter(Guid resourceId)
    {
        _resourceId = resourceId;
    }

    protected override string XQuery => $"/r:{GarmeFen.Core.Resources.Resource.SearchMetadataRoot}/r:ResourceReferences/*[@Id = {{0}}]";

    protected override IEnumerable<object> Parameters => new object[] { _resourceId };
}
