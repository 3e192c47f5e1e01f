using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Calculated members whose parent (written under the search metadata's "ParentSetComponent" node: a member, or the
/// [Measures] hierarchy for a calculated measure) has the given unique name. Written from its caller (the dimension
/// tree's calculated members of a parent).
/// </summary>
public class ParentSetComponentUniqueNameFilter : SearchFilterBase
{
    private readonly string _parentUniqueName;

    public ParentSetComponentUniqueNameFilter(string parentUniqueName)
    {
        _parentUniqueName = parentUniqueName;
    }

    protected override string XQuery => $"/r:{Resource.SearchMetadataRoot}/ParentSetComponent/*/UniqueName[. = {{0}}]";

    protected override IEnumerable<object> Parameters
    {
        get { yield return _parentUniqueName; }
    }
}
