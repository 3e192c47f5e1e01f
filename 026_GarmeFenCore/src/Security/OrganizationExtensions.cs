/*
 * Treats an organization as existing when its id, cast to a Guid, is not Guid.Empty.
 */
namespace GarmeFen.Core.Security
{
    using System;

    public static class OrganizationExtensions
    {
        public static bool Exists(this IOrganization organization)
        {
            return (Guid) organization.Id != Guid.Empty;
        }
    }
}
