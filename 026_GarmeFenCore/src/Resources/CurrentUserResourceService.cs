using System;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Outcome of checking a "save as" destination; Message carries the explanation shown when
	/// IsValid is false.
	/// </summary>
	public class SaveAsDestinationValidationResult
	{
		public bool IsValid { get; set; }
		public string? Message { get; set; }
	}

	/// <summary>
	/// Provides access to resources using a composition of security providers, user providers and permissions providers to access resources on behalf of the current user
	/// In addition, this class, in combination with UserResourceService, pushes all security enforcement within itself and out of the various objects
	/// and boundaries that consume it. It works to completely encapsulate the idea of which users or organizations are doing something.
	/// Example usage:
	/// CurrentUserResourceService.Static.GetResourceForWrite(resourceId)
	/// </summary>
	public class CurrentUserResourceService : IUserResourceService, IContextualResourceService, IResourcePropertiesProvider
	{
		/// <summary>
		/// Single shared instance; the class holds no state, so sharing it across callers is fine
		/// because all per-user context is resolved through Service on each call.
		/// </summary>
		public static readonly CurrentUserResourceService Static = new CurrentUserResourceService();

		/// <summary>
		/// Private so callers go through Static instead of creating their own instances.
		/// </summary>
		private CurrentUserResourceService()
		{
		}

		public ResourceProperties GetResourceProperties(Guid resourceId)
		{
			return Service.GetResourceProperties(resourceId);
		}

		/// <summary>
		/// Read and write access are separate calls so the underlying service can apply different
		/// permission checks to each.
		/// </summary>
		public Resource GetResourceForRead(Guid resourceId)
		{
			return Service.GetResourceForRead(resourceId);
		}

		public Resource GetResourceForWrite(Guid resourceId)
		{
			return Service.GetResourceForWrite(resourceId);
		}

		public System.Collections.Generic.IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchChildResourceProperties(parentResourceId, searchFilters);
		}

		public System.Collections.Generic.IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchChildResources(parentResourceId, searchFilters);
		}

		public System.Collections.Generic.IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid resourceId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchDescendantResourceProperties(resourceId, searchFilters);
		}

		public System.Collections.Generic.IEnumerable<Resource> SearchDescendantResources(Guid resourceId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchDescendantResources(resourceId, searchFilters);
		}

		/// <summary>
		/// Searches the whole organisation, unlike the child and descendant searches, which are
		/// bounded by a starting resource.
		/// </summary>
		public System.Collections.Generic.IEnumerable<ResourceProperties> SearchAllResourceProperties(OrganizationId organizationId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchAllResourceProperties(organizationId, searchFilters);
		}

		public System.Collections.Generic.IEnumerable<Resource> SearchAllResources(OrganizationId organizationId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchAllResources(organizationId, searchFilters);
		}

		public System.Collections.Generic.IEnumerable<ResourceProperties> GetRootResourceProperties(Security.Organization organization, IncludeRootFolders include = IncludeRootFolders.All)
		{
			return Service.GetRootResourceProperties(organization, include);
		}

		public System.Collections.Generic.IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(OrganizationId organizationId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchAllVisibleResourceProperties(organizationId, searchFilters);
		}

		public System.Collections.Generic.IEnumerable<Resource> SearchAllVisibleResources(OrganizationId organizationId, params ISearchFilter[] searchFilters)
		{
			return Service.SearchAllVisibleResources(organizationId, searchFilters);
		}

		/// <summary>The visible resources of type <typeparamref name="T"/> that the filters match (028's template menus).</summary>
		public System.Collections.Generic.IEnumerable<Resource> SearchAllVisibleResources<T>(OrganizationId organizationId, params ISearchFilter[] searchFilters) where T : Resource
		{
			return SearchAllVisibleResources(organizationId, [ResourceTypeFilter.For<T>(), .. searchFilters]);
		}

		public bool ResourceExists(Guid resourceId)
		{
			return Service.ResourceExists(resourceId);
		}

		public System.Collections.Generic.IEnumerable<string> ResourceTags(Guid rootResourceId)
		{
			return Service.ResourceTags(rootResourceId);
		}

		/// <summary>
		/// A new UserResourceService is built on every access, so each call picks up the current
		/// security, permissions and user providers rather than holding state from an earlier user
		/// or request.
		/// </summary>
		private static IUserResourceService Service
		{
			get { return new UserResourceService(SecureResourceService.Static, new StaticSecurityService(), SecurityService.PermissionsProvider, new StaticUserProvider()); }
		}
	}
}
