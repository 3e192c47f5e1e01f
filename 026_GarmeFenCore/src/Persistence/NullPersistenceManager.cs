using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Provides a no-op persistence manager when one does not exist in the container.
    /// </summary>
    public class NullPersistenceManager : IPersistenceManager
    {
        /// <summary>
        /// Private constructor.
        /// </summary>
        NullPersistenceManager() { }

        /// <summary>
        /// Shared by every caller; created lazily on first read of Instance.
        /// </summary>
        static NullPersistenceManager _instance;
        /// <summary>
        /// Gets a shared instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static NullPersistenceManager Instance
        {
            // Not thread-safe: two threads reading Instance at the same time can each build an
            // instance, and the last write wins. Because the class holds no state, either instance
            // behaves the same.
            get { return _instance ?? (_instance = new NullPersistenceManager()); }
        }

        /// <summary>
        /// Returns a Resource for the supplied id.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns></returns>
        public Resource GetResource(Guid resourceId)
        {
            // A missing resource is reported as null rather than an exception. Callers must check
            // for null before dereferencing the result.
            return null;
        }

        /// <summary>
        /// Returns the ResourceProperties for the supplied id.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns></returns>
        public ResourceProperties GetResourceProperties(Guid resourceId)
        {
            // Same contract as GetResource: null stands for "not found", never an empty object.
            return null;
        }

        /// <summary>
        /// Searches the resource properties for those whose ParentResourceId matches the supplied ParentResourceID
        /// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <param name="searchFilters">The search filters.</param>
        /// <returns>
        /// A collection of resource properties whose ParentResourceId is the same as the ParentResourceid
        /// of the supplied resource properties.
        /// </returns>
        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Returns a fresh zero-length array rather than null, so callers can enumerate the
            // result without a null check. Any search filters passed in are ignored.
            return new ResourceProperties[0];
        }

        /// <summary>
        /// Gets the child resources.
        /// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <returns></returns>
        public IEnumerable<Resource> GetChildResources(Guid parentResourceId)
        {
            // Empty, not null, so foreach over the result runs zero times.
            return new Resource[0];
        }

        /// <summary>
        /// Searches the child resources.
        /// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <param name="searchFilters">The search filters.</param>
        /// <returns></returns>
        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // The filters are ignored, because the result is empty whatever they select.
            return new Resource[0];
        }

        /// <summary>
        /// Gets all child and grandchild resources
        /// </summary>
        /// <param name="parentResourceId">The ParentResourceId</param>
        /// <param name="searchFilters">Filters to filter the child resources further</param>
        /// <returns>All child and grandchild resources</returns>
        public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Never walks a hierarchy. The result is always empty, so the descendant count is
            // zero.
            return new Resource[0];
        }

        /// <summary>
        /// Gets all child and grandchild ResourceProperties
        /// </summary>
        /// <param name="parentResourceId">The ParentResourceId</param>
        /// <param name="searchFilters">Filters to filter the child resource properties further</param>
        /// <returns>
        /// All child and grandchild ResourceProperties
        /// </returns>
        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Empty for any parent id, including Guid.Empty.
            return new ResourceProperties[0];
        }

        /// <summary>
        /// Gets all of the non system resources of an organization
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="logLevel">The log level.</param>
        /// <param name="searchFilters">The search filters.</param>
        /// <returns>
        /// Returns all resources for a particular org when filtering for the resource type of "Organization"  or
        /// a Resource restircted to certain datasources the org can access
        /// </returns>
        public IEnumerable<Resource> SearchAllResources(Guid organizationId, PersistenceLogLevel logLevel, params ISearchFilter[] searchFilters)
        {
            // The logLevel and the filters have no effect here, and nothing is logged.
            return new Resource[0];
        }

        /// <summary>
        /// Gets all of the non system resource properties of an organization
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="searchFilters">The search filters.</param>
        /// <returns>Returns all resource properties for a particular org when filtering for
        /// the resource type of "Organization"</returns>
        public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters)
        {
            // Empty for every organization id.
            return new ResourceProperties[0];
        }

        /// <summary>
        /// Searches for all tags in a  list of defined by the type of resource being search for.
        /// <para>
        /// The defined type prefix is redefined within the ResourceTag constructor.
        /// </para>
        /// </summary>
        /// <param name="rootResourceId">The root resource id.</param>
        /// <param name="searchFilters">The search filters.</param>
        /// Search filters are supplied by Global Filter Extensions which are redefined within the base resource deserializer.
        /// <returns>List of resource tags for a given root resource in the organization</returns>
        public IEnumerable<string> ResourceTags(Guid rootResourceId, params ISearchFilter[] searchFilters)
        {
            // No tags exist, so the result is an empty sequence of strings, never null.
            return new string[0];
        }

        /// <summary>
        /// Determines whether a resource with a given resource id exists
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns></returns>
        public bool ResourceExists(Guid resourceId)
        {
            // Consistent with the getters above: nothing exists, so GetResource for the same id
            // returns null.
            return false;
        }

        /// <summary>
        /// Create a resource and its properties.
        /// </summary>
        /// <param name="resource">The resource.</param>
        public void CreateResource(Resource resource)
        {
        }

        /// <summary>
        /// Saves the resource and its properties.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="revision">The resource revision to return to.</param>
        public void SaveResource(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew)
        {
        }

        /// <summary>
        /// Deletes the specified resource's xml and recursively deletes any child resources.
        /// </summary>
        /// <param name="resource">The resource to delete.</param>
        /// <param name="userId">The user id.</param>
        public void DeleteResource(Resource resource, string userId)
        {
        }

        /// <summary>
        /// Deletes the resource represented by the supplied properties
        /// </summary>
        /// <param name="resourceProperties">The resource to delete.</param>        
        /// <param name="userId">The user id.</param>
        public void DeleteResource(ResourceProperties resourceProperties, string userId)
        {
        }

        /// <summary>
        /// Replaces all uses of the source resource with the target resource.
        /// And deletes the resource.
        /// </summary>        
        /// <param name="sourceResource">The source resource.</param>
        /// <param name="targetResource">The target resource.</param>
        /// <param name="userId">The user id.</param>
        public void ReplaceResource(Resource sourceResource, Resource targetResource, string userId)
        {
        }

        /// <summary>
        /// Nothing is ever marked deleted here, so a purge removes nothing, whatever the batch size
        /// (including zero or negative).
        /// </summary>
        public int RemoveDeletedResources(int batchSize)
        {
            // Zero rows removed, which lets a batch loop that stops on zero finish after one call.
            return 0;
        }

        /// <summary>
        /// Saves the resource.
        /// </summary>
        /// <param name="resourceXml">The resource XML.</param>
        public void SaveResource(XElement resourceXml)
        {
        }

        /// <summary>
        /// Gets a policy.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <returns></returns>
        public Policy GetPolicy(Guid policyId)
        {
            // Null means no such policy.
            return null;
        }

        /// <summary>
        /// Gets all of the policies defined in the system.
        /// </summary>
        public IEnumerable<Policy> AllPolicies
        {
            // Array.Empty returns a shared zero-length array, so reading this property does not
            // allocate.
            get { return Array.Empty<Policy>(); }
        }

        /// <summary>
        /// Creates a policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        public void CreatePolicy(Policy policy)
        {
        }

        /// <summary>
        /// Saves the policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        public void SavePolicy(Policy policy)
        {
        }

        /// <summary>
        /// Gets the roles for an organization.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <returns></returns>
        public IEnumerable<Role> GetRoles(Guid? organizationId)
        {
            // Empty for a null organization id as well as for a specific one.
            return Array.Empty<Role>();
        }

        /// <summary>
        /// Gets a role.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns></returns>
        public Role GetRole(Guid roleId)
        {
            // Null means no such role.
            return null;
        }

        /// <summary>
        /// Creates a role.
        /// </summary>
        /// <param name="role">The role.</param>
        public void CreateRole(Role role)
        {
        }

        /// <summary>
        /// Saves the role.
        /// </summary>
        /// <param name="role">The policy.</param>
        public void SaveRole(Role role)
        {
        }

        /// <summary>
        /// Deletes the role.
        /// </summary>
        /// <param name="role">The role.</param>
        public void DeleteRole(Role role)
        {
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <param name="profileId">The profile id.</param>
        /// <returns></returns>
        public Profile GetProfile(Guid profileId)
        {
            // Null means no such profile.
            return null;
        }

        /// <summary>
        /// Gets the profile corresponding to the supplied principal.
        /// </summary>
        /// <param name="securityPrincipal">The security principal.</param>
        /// <returns></returns>
        public Profile GetProfile(SecurityPrincipal securityPrincipal)
        {
            // Null for any principal, including a null one, because the argument is never read.
            return null;
        }

        /// <summary>
        /// Gets all profiles.
        /// </summary>
        public IEnumerable<Profile> AllProfiles
        {
            // Empty whenever it is read; profiles passed to CreateProfile do not show up here.
            get { return Array.Empty<Profile>(); }
        }

        /// <summary>
        /// Creates the profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="organizationId">The organization id.</param>
        public void CreateProfile(Profile profile, Guid organizationId)
        {
        }

        /// <summary>
        /// Saves the profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="organizationId">The organization id.</param>
        public void SaveProfile(Profile profile, Guid organizationId)
        {
        }

        /// <summary>
        /// Saves the profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void SaveProfile(Profile profile)
        {
        }

        /// <summary>
        /// Deletes the profile.
        /// </summary>
        /// <param name="profile">The profile to delete.</param>
        public void DeleteProfile(Profile profile)
        {
        }

        /// <summary>
        /// Gets the organization for a profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns></returns>
        public Organization GetOrganizationForProfile(Profile profile)
        {
            // Null whether or not the profile argument is null.
            return null;
        }

        /// <summary>
        /// Gets an organization.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <returns></returns>
        public Organization GetOrganization(Guid organizationId)
        {
            // Null means no such organization.
            return null;
        }

        /// <summary>
        /// Gets an organization.
        /// </summary>
        /// <param name="organizationName">Name of the organization.</param>
        /// <returns></returns>
        public Organization GetOrganization(string organizationName)
        {
            // Null for any name, including null and empty names.
            return null;
        }

        /// <summary>
        /// Gets all organizations.
        /// </summary>
        public IEnumerable<Organization> AllOrganizations
        {
            // Stays empty even after CreateOrganization is called, because nothing is stored.
            get { return Array.Empty<Organization>(); }
        }

        /// <summary>
        /// Creates an organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        public void CreateOrganization(Organization organization)
        {
        }

        /// <summary>
        /// Saves the organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        public void SaveOrganization(Organization organization)
        {
        }

        /// <summary>
        /// Deletes the organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        public void DeleteOrganization(Organization organization)
        {
        }

        /// <summary>
        /// Is the implementor online - can it perform actions.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is online; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnline
        {
            get { return false; }
        }


        /// <summary>
        /// The XML, the properties and the search metadata are all discarded.
        /// </summary>
        public void CreateResource(XElement resourceXml, ResourceProperties resourceProperties, XElement searchMetadataXml)
        {
        }

        /// <summary>
        /// Empty pairs of id and XML; the filters are ignored.
        /// </summary>
        public IEnumerable<KeyValuePair<Guid, XElement>> GetResourcesXml(Guid organizationId, params ISearchFilter[] searchFilters)
        {
            // An empty array initializer, equivalent to a zero-length array.
            return new KeyValuePair<Guid, XElement>[] {};
        }

        /// <summary>
        /// No descendant XML for any parent.
        /// </summary>
        public IEnumerable<XElement> GetDescendantResourcesXml(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Empty for every parent, whatever the filters.
            return new XElement[] {};
        }

        /// <summary>
        /// Null for any id; includeDeleted makes no difference.
        /// </summary>
        public XElement GetResourceXml(Guid resourceId, bool includeDeleted = true)
        {
            // Null is returned rather than an empty element, so callers must check for null.
            return null;
        }

        /// <summary>
        /// Empty for any id, whether or not deleted children are included.
        /// </summary>
        public IEnumerable<XElement> GetChildResourceXml(Guid resourceId, bool includeDeleted = true)
        {
            // Zero elements, never null.
            return new XElement[] {};
        }

        /// <summary>
        /// No languages are stored: null.
        /// </summary>
        public GarmeFen.Core.Localization.Language GetLanguage(string locale) => null;

        public void SaveLanguage(GarmeFen.Core.Localization.Language language)
        {
        }

        public void CreateLanguage(GarmeFen.Core.Localization.Language language)
        {
        }
    }
}
