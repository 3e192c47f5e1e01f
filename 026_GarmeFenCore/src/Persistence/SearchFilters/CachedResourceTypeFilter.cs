namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// A filter on one resource type name, made once and kept (CachedResourceTypeFilter&lt;T&gt;
/// takes the name from the resource class).
/// </summary>
public class CachedResourceTypeFilter : ResourceTypeFilter
{
  public CachedResourceTypeFilter(string resourceTypeName) : base(new[] { resourceTypeName }) { }
}
