namespace GarmeFen.Core.Resources;

/// <summary>
/// The resource type info manager the static resource type lookups use; the portal sets it from the container at start.
/// </summary>
public static class ResourceTypeInfoManager
{
	public static IResourceTypeInfoManager Instance { get; set; }
}
