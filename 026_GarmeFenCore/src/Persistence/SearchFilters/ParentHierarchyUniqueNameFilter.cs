using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Named sets whose parent hierarchy (written under the search metadata's "ParentHierarchy" node) has the given unique
/// name. Written from its caller (the dimension tree's named sets of a hierarchy).
/// </summary>
public class ParentHierarchyUniqueNameFilter : SearchFilterBase
{
    private readonly string _hierarchyUniqueName;

    public ParentHierarchyUniqueNameFilter(string hierarchyUniqueName)
    {
        _hierarchyUniqueName = hierarchyUniqueName;
    }

    protected override string XQuery => $"/r:{Resource.SearchMetadataRoot}/ParentHierarchy/*/UniqueName[. = {{0}}]";

    protected override IEnumerable<object> Parameters
    {
        get { yield return _hierarchyUniqueName; }
    }
}
