using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.Settings;

namespace GarmeFen.Portal.Helpers.Admin
{
    /// <summary>
    /// Provides functionality to create organizations
    /// </summary>
    public class OrganizationCreator : IOrganizationCreator
    {
        private readonly IOrganizationFactory _organizationFactory;
        private readonly IPersistenceManager _persistence;
        private readonly IOrganizationNameValidator _organizationNameValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizationCreator"/> class.
        /// </summary>
        /// <param name="organizationFactory">The organization factory to create organizations.</param>
        /// <param name="persistence">The persistence manager to use to check if organizations exist.</param>
        /// <param name="organizationNameValidator">The organization name validator.</param>
        public OrganizationCreator(IOrganizationFactory organizationFactory, IPersistenceManager persistence, IOrganizationNameValidator organizationNameValidator)
        {_organizationFactory = organizationFactory;
            _persistence = persistence;
            _organizationNameValidator = organizationNameValidator;
        }

        /// <summary>
        /// Creates a new organization.
        /// </summary>
        /// <param name="name">The name of the organization to create.</param>
        /// <returns>The new organization.</returns>
        /// <exception cref="InvalidOrganizationNameException">Thrown if the name of the organization is invalid</exception>
        public GarmeFen.Core.Security.Organization CreateOrganization(string name)
        {
            // The name is validated before the duplicate check, so an invalid name reports the
            // invalid-name message even if it also exists.
            if (!_organizationNameValidator.IsValid(name))
            {
                throw new InvalidOrganizationNameException(SettingsText.Message_InvalidTenantName);
            }

            // The check and the save are not atomic, so two concurrent calls with the same name
            // can both pass it.
            if (OrganizationExists(name))
            {
                throw new InvalidOrganizationNameException(SettingsText.Message_TenantExists);
            }

            // The organization is created and saved under the system user context rather than the
            // calling user's.
            using (new SystemUserContext())
            {
                var org = _organizationFactory.Create(name);
                org.Save();
                return org;
            }
        }

        /// <summary>
        /// Check if an organization exists
        /// </summary>
        /// <param name="name">The name of the organization to check.</param>
        /// <returns>A value indicating whether an organization if the organization exists.</returns>
        public bool OrganizationExists([NotNullWhen(true)]string? name)
        {
            // A case-insensitive comparison of default-culture names, so "Acme" and "ACME" count
            // as the same; ToLower uses the current culture. A null name is never treated as
            // existing.
            return name!=null &&_persistence.AllOrganizations.Any(o => o.Name.DefaultCultureValue.ToLower() == name.ToLower());
        }
    }

    public class InvalidOrganizationNameException : System.Exception
    {
        public InvalidOrganizationNameException(string message) : base(message) { }
    }
}
