/*
 * Exposes the persisted resources without any permission check: every member passes straight to
 * IResourceProvider and returns what the store answers, so callers here see resources that a
 * principal-based lookup would hide. IsSystemOnly is the one member that adds logic, reading a
 * resource's properties and testing their SystemResource flag.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;

namespace GarmeFen.Core.Resources;

/// <summary>
/// The persisted resources with no principal (SystemResourceService, the import references providers): every
/// lookup answers what the store holds. A system-only resource is system content (its properties' SystemResource
/// flag), which the system provides on every server.
/// </summary>
[SingleInstance(As = new[] { typeof(ISystemResourceProvider) })]
public class SystemResourceProvider : ISystemResourceProvider
{
    private readonly IResourceProvider _resources;

    public SystemResourceProvider(IResourceProvider resources)
    {
        _resources = resources;
    }

    public Resource GetResource(Guid resourceId) => _resources.GetResource(resourceId);

    public ResourceProperties GetResourceProperties(Guid resourceId) => _resources.GetResourceProperties(resourceId);

    public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters) =>
        _resources.SearchChildResourceProperties(parentResourceId, searchFilters);

    public IEnumerable<Resource> GetChildResources(Guid parentResourceId) => _resources.GetChildResources(parentResourceId);

    public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters) =>
        _resources.SearchChildResources(parentResourceId, searchFilters);

    public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters) =>
        _resources.SearchDescendantResources(parentResourceId, searchFilters);

    public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters) =>
        _resources.SearchDescendantResourceProperties(parentResourceId, searchFilters);

    // The log level is fixed at Information for every all-resources search made through this
    // provider.
    public IEnumerable<Resource> SearchAllResources(Guid organizationId, params ISearchFilter[] searchFilters) =>
        _resources.SearchAllResources(organizationId, PersistenceLogLevel.Information, searchFilters);

    public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters) =>
        _resources.SearchAllResourceProperties(organizationId, searchFilters);

    // Answers from the store without loading the resource through this provider.
    public bool ResourceExists(Guid resourceId) => _resources.ResourceExists(resourceId);

    // An unknown id gives null properties, and null == true is false, so a missing resource counts
    // as not system-only and does not throw. A stored resource with the flag unset also gives
    // false.
    public bool IsSystemOnly(Guid resourceId) => _resources.GetResourceProperties(resourceId)?.SystemResource == true;
}
