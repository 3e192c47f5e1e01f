/*
 * Resource lookups pass through layered services. SecureResourceService sends most calls, with an
 * explicit principal, to a secure provider and runs BaseOnLoad against the insecure service on
 * each Resource it returns. UserResourceService supplies the current user from IUserProvider to
 * the secure service and adds the choice of root folders. SystemResourceService reads through a
 * system provider with no principal. SharedRootPathProvider builds the longest path prefix that a
 * set of resources share. The secure and system services are registered as single instances, and
 * the user service is registered per dependency under two interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Logging;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Read calls return the provider's own instance after BaseOnLoad. Write calls return a loaded
    /// clone.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISecureResourceService) })]
    public class SecureResourceService : ISecureResourceService
    {
        private readonly ISecureResourceProvider _secureProvider;
        private readonly IInsecureResourceService _insecureResourceService;
        public static ISecureResourceService Static;

        public SecureResourceService(ISecureResourceProvider secureProvider, IInsecureResourceService insecureResourceService)
        {
            _secureProvider = secureProvider;
            _insecureResourceService = insecureResourceService;
        }

        // The clone is made before BaseOnLoad, so loading and any later edits apply to the copy
        // and not to the object the provider returned. A null from the provider gives null with no
        // clone.
        public Resource GetResourceForWrite(Guid resourceId, SecurityPrincipal principal)
        {
            var resource = _secureProvider.GetResource(resourceId, principal);
            if (resource != null)
            {
                var clone = resource.Clone();
                return LoadFromPersistence(clone);
            }

            return null;
        }

        // No clone is made here. A null from the provider passes through LoadFromPersistence
        // unchanged.
        public Resource GetResourceForRead(Guid resourceId, SecurityPrincipal principal)
        {
            var resource = _secureProvider.GetResource(resourceId, principal);
            return LoadFromPersistence(resource);
        }

        public ResourceProperties GetResourceProperties(Guid resourceId, SecurityPrincipal principal)
        {
            return _secureProvider.GetResourceProperties(resourceId, principal);
        }

        public IEnumerable<ResourceProperties> SearchAllResourceProperties(OrganizationId organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return _secureProvider.SearchAllResourceProperties(organizationId, principal, searchFilters);
        }

        public IEnumerable<Resource> SearchAllResources(OrganizationId organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            // Select is deferred, so BaseOnLoad runs on each item as the caller enumerates, and
            // runs again if the sequence is enumerated a second time.
            return _secureProvider.SearchAllResources(organizationId, principal, searchFilters).Select(LoadFromPersistence);
        }

        public IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(OrganizationId organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return _secureProvider.SearchAllVisibleResourceProperties(organizationId, principal, searchFilters);
        }

        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return _secureProvider.SearchChildResourceProperties(parentResourceId, principal, searchFilters);
        }

        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return _secureProvider.SearchChildResources(parentResourceId, principal, searchFilters).Select(LoadFromPersistence);
        }

        public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return _secureProvider.SearchDescendantResources(parentResourceId, principal, searchFilters).Select(LoadFromPersistence);
        }

        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return _secureProvider.SearchDescendantResourceProperties(parentResourceId, principal, searchFilters);
        }

        // No principal is taken. Existence is asked of the insecure service, so this class applies
        // no permission filter to it.
        public bool ResourceExists(Guid resourceId)
        {
            return _insecureResourceService.ResourceExists(resourceId);
        }

        public IEnumerable<string> ResourceTags(Guid rootResourceId, SecurityPrincipal principal)
        {
            return _secureProvider.ResourceTags(rootResourceId, principal);
        }

        // The null-conditional call lets a null pass through. The same instance is returned so the
        // method can be used as a Select method group.
        private Resource LoadFromPersistence(Resource resource)
        {
            resource?.BaseOnLoad(_insecureResourceService);
            return resource;
        }
    }

    /// <summary>
    /// A pass-through to the system provider with no principal or BaseOnLoad step.
    /// GetSystemResourceForRead returns the provider's object as it stands.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISystemResourceService) })]
    public class SystemResourceService : ISystemResourceService
    {
        private readonly ISystemResourceProvider _systemResourceProvider;
        public static ISystemResourceService Static;

        public SystemResourceService(ISystemResourceProvider systemResourceProvider)
        {
            _systemResourceProvider = systemResourceProvider;
        }

        public ResourceProperties GetSystemResourceProperties(Guid resourceId)
        {
            return _systemResourceProvider.GetResourceProperties(resourceId);
        }

        public Resource GetSystemResourceForRead(Guid resourceId)
        {
            return _systemResourceProvider.GetResource(resourceId);
        }
    }

    /// <summary>
    /// Each method reads _user.User when it is called and hands it to the secure service as the
    /// principal.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IUserResourceService), typeof(IContextualResourceService) })]
    public class UserResourceService : IUserResourceService
    {
        private readonly ISecureResourceService _secureResourceService;
        private readonly ISecurityService _security;
        private readonly IPermissionsProvider _permissions;
        private readonly IUserProvider _user;

        public UserResourceService(
            ISecureResourceService secureResourceService,
            ISecurityService security,
            IPermissionsProvider permissions,
            IUserProvider user)
        {
            _security = security;
            _permissions = permissions;
            _user = user;
            _secureResourceService = secureResourceService;
        }

        public ResourceProperties GetResourceProperties(Guid resourceId)
        {
            return _secureResourceService.GetResourceProperties(resourceId, _user.User);
        }

        public Resource GetResourceForRead(Guid resourceId)
        {
            return _secureResourceService.GetResourceForRead(resourceId, _user.User);
        }

        public Resource GetResourceForWrite(Guid resourceId)
        {
            return _secureResourceService.GetResourceForWrite(resourceId, _user.User);
        }

        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchChildResourceProperties(parentResourceId, _user.User, searchFilters);
        }

        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchChildResources(parentResourceId, _user.User, searchFilters);

        }

        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid resourceId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchDescendantResourceProperties(resourceId, _user.User, searchFilters);
        }

        public IEnumerable<Resource> SearchDescendantResources(Guid resourceId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchDescendantResources(resourceId, _user.User, searchFilters);
        }

        public IEnumerable<ResourceProperties> SearchAllResourceProperties(OrganizationId organizationId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchAllResourceProperties(organizationId, _user.User, searchFilters);
        }

        public IEnumerable<Resource> SearchAllResources(OrganizationId organizationId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchAllResources(organizationId, _user.User, searchFilters);
        }

        // This is a lazy iterator. Folders come in this order: the public folder, then either the
        // organization's personal-folders folder or the user's own personal folder, then every
        // group personal folder, then system content. Group folders are yielded whatever the flags
        // say. For example, with Public and Personal set, the public folder usable, a personal
        // folder present and one group holding a personal folder, it yields three entries.
        public IEnumerable<ResourceProperties> GetRootResourceProperties(Organization organization, IncludeRootFolders include)
        {
            if (include.HasFlag(IncludeRootFolders.Public) && _security.CanUse(organization.PublicFolder.Properties, _user.User))
                yield return organization.PublicFolder.Properties;

            // Because of the else-if, Personal is checked only when the OrganizationPersonal
            // branch fails. With both flags set and the view allowed, only the organization-wide
            // folder is yielded.
            if (include.HasFlag(IncludeRootFolders.OrganizationPersonal) && ViewPersonalFolders(_user.User, organization))
                yield return organization.PersonalFoldersFolder.Value.Properties;
            else if (include.HasFlag(IncludeRootFolders.Personal))
            {
                // Personal folder
                var personalFolder = _user.User.Profile?.GetPersonalFolder(organization.TypedId)?.Value?.Properties;
                // The value is null when the profile, the folder lookup or its value is missing,
                // and then nothing is yielded.
                if (personalFolder != null)
                    yield return personalFolder;
            }

            // Group personal folders
            foreach (var folder in GroupsPersonalFolderProperties(_user.User, organization))
                yield return folder;

            // System Content
            if (include.HasFlag(IncludeRootFolders.SystemContent) && _permissions.GetOrganizationEffectivePermissions(organization, _user.User).RequiresSystemContent())
                yield return _secureResourceService.GetResourceProperties(Organization.SystemContentRootFolderGuid, _user.User);
        }

        // A support principal returns true without reading the organization options from its
        // profile.
        private static bool ViewPersonalFolders(User principal, Organization organization)
        {
            return principal.IsSupport || principal.Profile.GetOptions(organization.TypedId).ViewPersonalFolders;
        }

        // The query is deferred. It drops group profiles whose personal folder is null or has no
        // value.
        private static IEnumerable<ResourceProperties> GroupsPersonalFolderProperties(SecurityPrincipal principal, Organization organization)
        {
            return from p in Profile.GetGroupProfiles(principal)
                let folder = p.GetPersonalFolder(organization.TypedId)
                where folder != null && folder.HasValue
                select folder.Value.Properties;
        }

        public IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(OrganizationId organizationId, params ISearchFilter[] searchFilters)
        {
            return _secureResourceService.SearchAllVisibleResourceProperties(organizationId, _user.User, searchFilters);
        }

        public IEnumerable<Resource> SearchAllVisibleResources(OrganizationId organizationId, params ISearchFilter[] searchFilters)
        {
            // Each visible property makes its own GetResourceForRead call. An id that the read
            // call turns down appears in the result as null.
            return SearchAllVisibleResourceProperties(organizationId, searchFilters).Select(properties => GetResourceForRead(properties.Id));
        }

        public bool ResourceExists(Guid resourceId)
        {
            return _secureResourceService.ResourceExists(resourceId);
        }

        public IEnumerable<string> ResourceTags(Guid rootResourceId)
        {
            return _secureResourceService.ResourceTags(rootResourceId, _user.User);
        }
    }

    public class SharedRootPathProvider : ISharedRootPathProvider
    {
        private readonly IResourcePathFactory _resourcePathFactory;

        public SharedRootPathProvider(IResourcePathFactory resourcePathFactory)
        {
            _resourcePathFactory = resourcePathFactory;
        }

        /// <summary>
        /// For example, paths [a,b,c] and [a,b,d] give the common list [a,b], which the factory
        /// turns back into a path.
        /// </summary>
        public IResourcePath GetRootPath(IEnumerable<Guid> resourceIds)
        {
            var common = FindSharedRoot(ResourcePaths(resourceIds));
            return _resourcePathFactory.Create(common);
        }

        /// <summary>
        /// Elements of the first path are taken while every path holds the same element at that
        /// index. A shorter path gives null from ElementAtOrDefault, which ends the prefix. With no
        /// paths, FirstOrDefault gives null, which goes through EmptyIfNull. ToList fixes the
        /// result before it is returned.
        /// </summary>
        private static IEnumerable<string> FindSharedRoot(IList<IResourcePath> resourcePaths)
        {
            return (resourcePaths.FirstOrDefault()?.Path)
                                .EmptyIfNull()
                                .TakeWhile((pathElement, i) => resourcePaths.All(p => p.Path.ElementAtOrDefault(i) == pathElement))
                                .ToList();
        }

        /// <summary>
        /// Guid.Empty stands for the root and maps to ResourcePath.Empty. Any path equal to Empty
        /// is then dropped, so root ids do not cut the common prefix. For example, [Guid.Empty, X]
        /// leaves only X's path, so the shared root is X's full path. The list is built at once
        /// because FindSharedRoot enumerates it again for each element.
        /// </summary>
        private List<IResourcePath> ResourcePaths(IEnumerable<Guid> resourceIds)
        {
            return resourceIds.Select(resourceId => resourceId != Guid.Empty
                                          ? _resourcePathFactory.Create(resourceId)
                                          : ResourcePath.Empty) // Root
                              .Where(p => p.Equals(ResourcePath.Empty) == false)
                              .ToList();
        }
    }
}
