using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence
{
	///<summary>
	/// PersistenceManager
	///</summary>
	public interface IPersistenceManager : IResourceProvider, IResourceXmlProvider, IOrganizations
    {
        /// <summary>
        /// Whether the backing store can currently be reached.
        /// </summary>
        bool IsOnline { get; }

        #region Resources

        /// <summary>
        /// Create resource
        /// </summary>
		void CreateResource(Resource resource);

        /// <summary>
        /// Update or create the given Resource to/from the given data store
        /// </summary>
        void SaveResource(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew);

        /// <summary>
        /// Fully deletes a resource
        /// </summary>
		void DeleteResource(Resource resource, string userId);

        /// <summary>
        /// Fully deletes a resource
        /// </summary>
		void DeleteResource(ResourceProperties resourceProperties, string userId);

        /// <summary>
        /// Replace source resource with target resource on all places where it is referenced
        /// </summary>
        /// <param name="sourceResource">Source resource</param>
        /// <param name="targetResource">Target resource</param>
        /// <param name="userId">Current GarmeFen.Core.Security.User</param>
        void ReplaceResource(Resource sourceResource, Resource targetResource, string userId);

        /// <summary>
        /// Purges deleted Resources from the database with performance limiter
        /// </summary>
        /// <param name="batchSize">Optional limit on maximum number of resources to be removed in one call</param>
        int RemoveDeletedResources(int batchSize);

        /// <summary>
        /// Create a resource from raw XML
        /// </summary>
        /// <param name="resourceXml">Resource definition formatted as XML</param>
        void SaveResource(XElement resourceXml);

		/// <summary>
		/// Create a resource from raw XML with specified guid
		/// </summary>
		void CreateResource(XElement resourceXml, ResourceProperties resourceProperties, XElement searchMetadataXml);

        #endregion

        #region Resource Xml


        /// <summary>
        /// Returns raw XML keyed by resource id for a whole organization, narrowed by the given
        /// filters.
        /// </summary>
        IEnumerable<KeyValuePair<Guid, XElement>> GetResourcesXml(
            Guid organizationId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get Descendant Resources by ParentId
        /// </summary>
        /// <param name="parentResourceId">The Resource to search children for</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>Resources found or an empty list</returns>
        IEnumerable<XElement> GetDescendantResourcesXml(Guid parentResourceId, params ISearchFilter[] searchFilters);

        #endregion

        #region Policy Management

        /// <summary>
        /// Policies are read and written here, but nothing in this interface deletes one.
        /// </summary>
        Policy GetPolicy(Guid policyId);

        IEnumerable<Policy> AllPolicies { get; }

        void CreatePolicy(Policy policy);

        void SavePolicy(Policy policy);

        #endregion

        #region Roles

        /// <summary>
        /// Gets all organization roles (non-expanded)
        /// </summary>
        IEnumerable<Role> GetRoles(Guid? organizationId);

        /// <summary>
        /// Gets the specified non-expanded Role
        /// </summary>
		Role GetRole(Guid roleId);

        /// <summary>
        /// Create Role
        /// </summary>
		void CreateRole(Role role);

		/// <summary>
		/// Update existing Role
		/// </summary>
		void SaveRole(Role role);

        /// <summary>
        /// permanently Deletes a <see cref="Role" /> via the DataServiceContext. 
        /// </summary>
        /// <param name="role">The role to delete.</param>
        ///   
        /// <remarks>
        /// Authorization on role :: Write
        /// </remarks>
        void DeleteRole(Role role);

        #endregion

        #region Profiles

        Profile GetProfile(Guid profileId);

        Profile GetProfile(SecurityPrincipal securityPrincipal);

        IEnumerable<Profile> AllProfiles { get; }

        /// <summary>
        /// The organization is passed in explicitly because the profile itself does not supply it
        /// here.
        /// </summary>
        void CreateProfile(Profile profile, Guid organizationId);

        void SaveProfile(Profile profile, Guid organizationId);

	    void SaveProfile(Profile profile);

        void DeleteProfile(Profile profile);

        /// <summary>
        /// Kept only as a bridge for saved organizations and is marked obsolete.
        /// </summary>
        [Obsolete("Only for keeping saved organization working before per org authentication is done.")]
        Organization GetOrganizationForProfile(Profile profile);

        #endregion

        #region Languages

        /// <summary>
        /// The stored language of the locale, or null when none is stored.
        /// </summary>
        GarmeFen.Core.Localization.Language GetLanguage(string locale);

        void SaveLanguage(GarmeFen.Core.Localization.Language language);

        void CreateLanguage(GarmeFen.Core.Localization.Language language);

        #endregion
    }
}
