using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Lookup and maintenance of organizations. Lookups return Organization.None rather than null
    /// when nothing matches, so callers test against that value.
    /// </summary>
    public interface IOrganizations
    {
        /// <summary>
        /// Retreives the Organization that has the given id.
        /// </summary>
        /// <param name="organizationId"></param>
        /// <returns>The Organization or Organization.None</returns>
        Organization GetOrganization(Guid organizationId);
        /// <summary>
        /// Retreives the Organization that has the given name.
        /// </summary>
        /// <param name="organizationName"></param>
        /// <returns>The Organization or Organization.None</returns>
        Organization GetOrganization(string organizationName);
        /// <summary>
        /// Returns all Organizations
        /// </summary>
        IEnumerable<Organization> AllOrganizations { get; }
        /// <summary>
        /// Creates a new Organization
        /// </summary>
        /// <param name="organization"></param>
        /// <exception cref="LazyValidationException">Publish name is left blank</exception>
        void CreateOrganization(Organization organization);
        /// <summary>
        /// Updates the organization
        /// </summary>
        /// <param name="organization"></param>
        /// <exception cref="LazyValidationException">Publish name is left blank</exception>
        void SaveOrganization(Organization organization);
        /// <summary>
        ///     Deletes the specified organization.
        /// </summary>
        /// <param name="organization">
        ///     The Organization to delete.
        /// </param>
        /// <remarks>
        ///     Authorization <br/>
        ///     none
        /// </remarks>
        void DeleteOrganization(Organization organization);
    }
}
