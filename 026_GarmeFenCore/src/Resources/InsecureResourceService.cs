/*
 * Serves resource lookups, child, descendant and organization-wide searches, and dependency
 * traversal by forwarding to one IResourceProvider, and is registered as a single instance for
 * IInsecureResourceService. Methods that return Resource objects pass them through
 * LoadFromPersistence, which calls BaseOnLoad with this service. Properties-only methods return
 * what the provider gives without that step. The search methods return lazy Select sequences, so
 * BaseOnLoad runs only as the caller enumerates. Dependency queries gather dependents into a set
 * keyed by Id and query the provider once for each newly found dependent.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources;

/// <summary>
/// INSECURE Looks up resource DETACHED from user bubble
/// </summary>
[SingleInstance(As = new[] { typeof(IInsecureResourceService) })]
[SuppressMessage("ReSharper", "UnusedMethodReturnValue.Local")]
public class InsecureResourceService : IInsecureResourceService
{
    // The only data source for every member; no other state is kept, so one instance serves all
    // callers.
    private readonly IResourceProvider insecureProvider;

    public InsecureResourceService(
        IResourceProvider insecureProvider)
    {
        this.insecureProvider = insecureProvider;
    }

    #region Resources For Write

    // Clones the provider's resource before loading, so the caller changes the clone rather than
    // the object the provider returned; a missing resource gives null.
    public Resource GetResourceForWrite(Guid resourceId)
    {
        var resource = insecureProvider.GetResource(resourceId);

        if (resource != null)
        {
            return LoadFromPersistence(resource.Clone());
        }

        return null;
    }

    #endregion

    #region Resources For Read

    // No clone here, so the caller gets the provider's own object after BaseOnLoad; a null result
    // passes through unchanged.
    public Resource GetResourceForRead(Guid resourceId)
    {
        return LoadFromPersistence(insecureProvider.GetResource(resourceId));
    }

    #endregion

    #region Search Resource Properties

    public ResourceProperties GetResourceProperties(Guid resourceId)
    {
        return insecureProvider.GetResourceProperties(resourceId);
    }

    public IEnumerable<ResourceProperties> SearchAllResourceProperties(OrganizationId organizationId,
        params ISearchFilter[] searchFilters)
    {
        return insecureProvider.SearchAllResourceProperties(organizationId, searchFilters);
    }

    #endregion

    #region Search Resources

    public IEnumerable<Resource> SearchAllResources(OrganizationId organizationId,
        params ISearchFilter[] searchFilters)
    {
        // Passes PersistenceLogLevel.Information to the provider; results are loaded lazily during
        // enumeration.
        return insecureProvider.SearchAllResources(organizationId,
                PersistenceLogLevel.Information, searchFilters)
            .Select(resource =>
            {
                return LoadFromPersistence(resource);
            });
    }

    public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return insecureProvider.SearchChildResourceProperties(parentResourceId, searchFilters);
    }

    public IEnumerable<Resource> SearchChildResources(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return insecureProvider.SearchChildResources(parentResourceId, searchFilters)
            .Select(resource =>
            {
                return LoadFromPersistence(resource);
            });
    }

    public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return insecureProvider.SearchDescendantResources(parentResourceId, searchFilters)
            .Select(resource =>
            {
                return LoadFromPersistence(resource);
            });
    }

    public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return insecureProvider.SearchDescendantResourceProperties(parentResourceId, searchFilters);
    }

    // The attribute tells nullable analysis that a non-null input gives a non-null result; null
    // returns null without calling BaseOnLoad.
    [return: NotNullIfNotNull("resource")]
    private Resource LoadFromPersistence(Resource resource)
    {
        resource?.BaseOnLoad(this);

        return resource;
    }

    #endregion

    #region Get Dependencies

    public IEnumerable<ResourceProperties> GetDependentResourceProperties(OrganizationId organizationId,
        Guid resourceId, bool recursive)
    {
        // Comparing by Id makes two instances with the same Id count as one, which keeps cycles
        // from recursing forever.
        var allDependents = new HashSet<ResourceProperties>(
            GenericEqualityComparer.PropertyComparer<ResourceProperties, Guid>(static properties => properties.Id));

        GetDependentResourceProperties(organizationId, resourceId, allDependents, recursive);

        // The start resource can come back through a cycle, so it is removed. Example: X has
        // dependents A and B, and B depends on X. The X query adds A and B. The A query finds B
        // already present. The B query adds X. The X query finds nothing new. The result is A and
        // B.
        return allDependents.Where(properties => properties.Id != resourceId).ToList();
    }

    private void GetDependentResourceProperties(OrganizationId organizationId, Guid resourceId,
        ISet<ResourceProperties> allDependents, bool recursive)
    {
        // ToList forces each Add to run once, before any recursion, so deeper calls already see
        // this level's entries.
        var dependentsAffected = insecureProvider.SearchAllResourceProperties(organizationId,
                BuildDependentResourcesFilter(resourceId))
            .Where(allDependents.Add) // HashSet.Add returns false when item wasn't added so empty dependents terminates recursion
            .ToList();

        // Without recursive only direct dependents are gathered; with it, the call depth grows
        // with the length of the dependency chain.
        if (recursive && dependentsAffected.Any())
        {
            dependentsAffected.ForEach(properties => GetDependentResourceProperties(organizationId, properties.Id, allDependents, true));
        }
    }

    public IEnumerable<Resource> GetDependentResources(OrganizationId organizationId, Guid resourceId,
        bool recursive, params ISearchFilter[] searchFilters)
    {
        // Same Id-keyed de-duplication and cycle handling as the properties variant above.
        var allDependents = new HashSet<Resource>(
            GenericEqualityComparer.PropertyComparer<Resource, Guid>(static resource => resource.Id));

        GetDependentResources(organizationId, resourceId, allDependents, recursive, searchFilters);

        // Drops the start resource if a cycle brought it back, then materialises the result.
        return allDependents.Where(resource => resource.Id != resourceId).ToList();
    }

    private void GetDependentResources(OrganizationId organizationId, Guid resourceId,
        ISet<Resource> allDependents, bool recursive, params ISearchFilter[] searchFilters)
    {
        // The caller's filters are applied at every level together with the dependency filter, so
        // a dependent they exclude is not followed further. Its own dependents appear only if
        // another path reaches them. Only newly added resources are loaded, and the loaded
        // instance is the same object stored in the set.
        var dependentsAffected = insecureProvider.SearchAllResources(organizationId, PersistenceLogLevel.Information,
                searchFilters.Append(BuildDependentResourcesFilter(resourceId)).ToArray())
            .Where(allDependents.Add) // HashSet.Add returns false when item wasn't added so empty dependents terminates recursion
            .Select(resource =>
            {
                return LoadFromPersistence(resource);
            })
            .ToList();

        if (recursive && dependentsAffected.Any())
        {
            dependentsAffected.ForEach(resource => GetDependentResources(organizationId, resource.Id, allDependents, true, searchFilters));
        }
    }

    // Builds the dependency filter used by both traversals from one place.
    private static ISearchFilter BuildDependentResourcesFilter(Guid resourceId)
    {
        return new DependentResourcesFilter(resourceId);
    }

    #endregion
    
    #region ResourceExists

    public bool ResourceExists(Guid resourceId)
    {
        return insecureProvider.ResourceExists(resourceId);
    }

    #endregion
    
    // Shared public static instance backed by NullResourceProvider.Instance; the field is
    // assignable, so setting it replaces the instance for all readers.
    public static IInsecureResourceService Static = new InsecureResourceService(NullResourceProvider.Instance);
}
