using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence
{
	/// <summary>
	/// A null implmentation of the NullSecuerResourceProvider, This class is used to register
	/// a default SecureResourceProvider when none other has been registered. Each method
	/// in thi class does nothing and returns an empty list of values.
	/// </summary>
	public class NullSecureResourceProvider : ISecureResourceProvider
	{
		/// <summary>
		/// One shared instance, reached through Instance.
		/// </summary>
		private static NullSecureResourceProvider _instance;
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static NullSecureResourceProvider Instance
		{
			// Lazily creates the instance without locking. A race can create two instances, which
			// is harmless because the class has no state.
			get
			{
				// Assigns only while _instance is still null.
				return _instance ?? (_instance = new NullSecureResourceProvider());
			}
		}

		/// <summary>
		/// Private, so Instance is the only way to obtain this type.
		/// </summary>
		private NullSecureResourceProvider()
		{
		}

	    /// <summary>
	    /// Returns a Resource for the supplied id.
	    /// </summary>
	    /// <param name="resourceId">The resource id.</param>
	    /// <param name="principal">The principal.</param>
	    public Resource GetResource(Guid resourceId, SecurityPrincipal principal)
		{
			// Null for every id and principal, so callers cannot tell a denied resource from a
			// missing one.
			return null;
		}

        /// <summary>
        /// Returns the ResourceProperties for the supplied id.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="principal">The principal.</param>
        public ResourceProperties GetResourceProperties(Guid resourceId, SecurityPrincipal principal)
		{
			// Null whatever the principal's rights.
			return null;
		}

        /// <summary>
        /// Searches the resource properties for those children of the supplied resource id.
        /// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">Filters to apply to the search result set.</param>
        /// <returns>
        /// A collection of resource properties whose ParentResourceId is the same as the supplied Parent Resource id
        /// </returns>
        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// Empty for every principal, so nothing is visible to anyone.
			return Enumerable.Empty<ResourceProperties>();
		}

        /// <summary>
        /// Gets the child resources.
        /// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <param name="principal">The principal.</param>
        public IEnumerable<Resource> GetChildResources(Guid parentResourceId, SecurityPrincipal principal)
		{
			// Empty, never null.
			return Enumerable.Empty<Resource>();
		}

        /// <summary>
        /// Searches the child resources.
        /// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">The search filters.</param>
        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// The principal and the filters are ignored.
			return Enumerable.Empty<Resource>();
		}

        /// <summary>
        /// Gets all child and grandchild resources
        /// </summary>
        /// <param name="parentResourceId">The ParentResourceId</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">Filters to filter the child resources further</param>
        /// <returns>All child and grandchild resources</returns>
        public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// No descendants at any depth.
			return Enumerable.Empty<Resource>();
		}

        /// <summary>
        /// Gets all child and grandchild ResourceProperties
        /// </summary>
        /// <param name="parentResourceId">The ParentResourceId</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">Filters to filter the child resource properties further</param>
        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// Empty for every parent.
			return Enumerable.Empty<ResourceProperties>();
		}

        /// <summary>
        /// Gets all of the non system resources of an organization
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">The search filters.</param>
        public IEnumerable<Resource> SearchAllResources(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// Empty for every organization and principal.
			return Enumerable.Empty<Resource>();
		}

        /// <summary>
        /// Gets all of the non system resource properties of an organization
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">The search filters.</param>
        public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// Empty for every organization and principal.
			return Enumerable.Empty<ResourceProperties>();
		}

        /// <summary>
        /// Gets all of the non system resource properties of an organization
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="principal">The principal.</param>
        /// <param name="searchFilters">The search filters.</param>
        public IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
		{
			// Empty, just like SearchAllResourceProperties, so visibility filtering changes
			// nothing here.
			return Enumerable.Empty<ResourceProperties>();
		}

        /// <summary>
        /// Searches for all tags in resource list defined by the type defintion in the supplied root resource id.
        /// The type prefix is redefined within the tag constructor.
        /// </summary>
        /// <param name="rootResourceId">The root resource id.</param>
        /// <param name="securityPrincipal">The security principal.</param>
        public IEnumerable<string> ResourceTags(Guid rootResourceId, SecurityPrincipal securityPrincipal)
		{
            // No tags for any root resource or principal.
            return Enumerable.Empty<string>();
		}
	}
}
