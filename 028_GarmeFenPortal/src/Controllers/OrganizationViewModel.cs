using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// View Model representation of <see cref="Organization"/> suitable for a common UI
    /// design that optimizes toward changing the working Organization.
    /// </summary>
    /// <param name="Name">The localized name of this <see cref="Organization"/></param>
    /// <param name="Id">The <see cref="Organization.TypedId"/> of this <see cref="Organization"/>.</param>
    [UsedInTypeScript]
    public record OrganizationViewModel(string Name, Guid Id)
    {
        /// <summary>
        /// Generates an associated <see cref="OrganizationViewModel"/>
        /// </summary>
        /// <param name="organization">The corresponding <see cref="Organization"/> to consume.</param>
        /// <returns>The associated <see cref="OrganizationViewModel"/></returns>
        public static OrganizationViewModel FromOrganization(Organization organization) {
            // Throws NullReferenceException when organization is null; the id copied is TypedId.
            return new(organization.LocalizedName, organization.TypedId);
        }
    }
}
