/*
 * Wraps the persisted resource provider so that every read is checked against a principal: each
 * lookup passes through to IResourceProvider and then drops whatever the principal may not open.
 * Single lookups use the same CanOpen test as the list lookups, so a forbidden resource and a
 * missing one both come back as null. The list methods return deferred LINQ queries, so the
 * security check runs for each item while the caller enumerates, not when the method returns.
 * ResourceTags is the only member that builds a list: it gathers every openable descendant's tags
 * and removes case-insensitive duplicates, keeping the first spelling met.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources;

/// <summary>
/// The secure provider over the persisted resources: every lookup answers only what the principal may open
/// (<see cref="ISecurityService.CanOpen(ResourceProperties, SecurityPrincipal)"/>, i.e. the permission services);
/// anything else is left out, a single lookup answers null.
/// </summary>
[SingleInstance(As = new[] { typeof(ISecureResourceProvider) })]
public class SecureResourceProvider : ISecureResourceProvider
{
    private readonly IResourceProvider _resources;
    private readonly ISecurityService _security;

    public SecureResourceProvider(IResourceProvider resources, ISecurityService security)
    {
        _resources = resources;
        _security = security;
    }

    // Missing properties count as not openable, so the security service is never asked about null.
    private bool CanOpen(ResourceProperties properties, SecurityPrincipal principal) =>
        properties != null && _security.CanOpen(properties, principal);

    // Null entries from the store are dropped before their properties are read, and a resource
    // whose Properties is null is dropped by CanOpen.
    private IEnumerable<Resource> Openable(IEnumerable<Resource> resources, SecurityPrincipal principal) =>
        resources.Where(resource => resource != null && CanOpen(resource.Properties, principal));

    private IEnumerable<ResourceProperties> Openable(IEnumerable<ResourceProperties> properties, SecurityPrincipal principal) =>
        properties.Where(p => CanOpen(p, principal));

    public Resource GetResource(Guid resourceId, SecurityPrincipal principal)
    {
        var resource = _resources.GetResource(resourceId);
        // The check uses the loaded resource's own properties, so a caller cannot tell a forbidden
        // id from a missing one: both give null.
        return resource != null && CanOpen(resource.Properties, principal) ? resource : null;
    }

    public ResourceProperties GetResourceProperties(Guid resourceId, SecurityPrincipal principal)
    {
        var properties = _resources.GetResourceProperties(resourceId);
        // The properties-only lookup applies the same test without loading the whole resource.
        return CanOpen(properties, principal) ? properties : null;
    }

    public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        Openable(_resources.SearchChildResourceProperties(parentResourceId, searchFilters), principal);

    public IEnumerable<Resource> GetChildResources(Guid parentResourceId, SecurityPrincipal principal) =>
        Openable(_resources.GetChildResources(parentResourceId), principal);

    public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        Openable(_resources.SearchChildResources(parentResourceId, searchFilters), principal);

    public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        Openable(_resources.SearchDescendantResources(parentResourceId, searchFilters), principal);

    public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        Openable(_resources.SearchDescendantResourceProperties(parentResourceId, searchFilters), principal);

    // Only the all-resources search takes a log level, and Information is passed here, the same
    // level the system provider passes.
    public IEnumerable<Resource> SearchAllResources(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        Openable(_resources.SearchAllResources(organizationId, PersistenceLogLevel.Information, searchFilters), principal);

    public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        Openable(_resources.SearchAllResourceProperties(organizationId, searchFilters), principal);

    /// <summary>
    /// The organization's resources the principal can see, i.e. may open.
    /// </summary>
    public IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters) =>
        SearchAllResourceProperties(organizationId, principal, searchFilters);

    /// <summary>
    /// The tags of the resources under the root that the principal may open, each once.
    /// </summary>
    public IEnumerable<string> ResourceTags(Guid rootResourceId, SecurityPrincipal securityPrincipal) =>
        SearchDescendantResourceProperties(rootResourceId, securityPrincipal)
            .SelectMany(p => p.TagList)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
}
