using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources.Conflicts;

/// <summary>
/// A resource is conflicted while it carries the conflict mark set when a conflicting version came in
/// (<see cref="ResourceProperties.IsConflicted"/>).
/// </summary>
[SingleInstance(As = new[] { typeof(IConflictResourceService) })]
public class ConflictResourceService : IConflictResourceService
{
    private readonly IResourceProvider _resources;

    public ConflictResourceService(IResourceProvider resources)
    {
        _resources = resources;
    }

    public bool IsConflictedResource(ResourceProperties resourceProperties) => resourceProperties.IsConflicted;

    public bool UsesConflictedResources(Resource resource) =>
        resource.GetResourceReferences().Any(reference => reference.ResourceProperties?.IsConflicted == true);

    public bool HasConflictedDescendants(ResourceProperties resourceProperties) =>
        _resources.SearchDescendantResourceProperties(resourceProperties.Id).Any(IsConflictedResource);
}
