/*
 * Produces anonymous objects that describe a resource for the activity log, from either a full
 * Resource or its ResourceProperties. Both overloads emit the same six members, with the id as a
 * string, so consumers see one shape. The organization comes straight from the resource, or from
 * the properties' optional Policy and that policy's optional Organization. When either is absent,
 * the name becomes an empty string and the id becomes null.
 */
namespace GarmeFen.Core.Logging
{
    using System;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Security;

    public class ActivityLogResourceDetailsBuilder : IActivityLogResourceDetailsBuilder
    {
        public object Build(Resource resource)
        {
            var organization = resource.Organization;
            
            return new
            {
                Id = resource.Id.ToString(),
                Name = resource.Name.Value,
                ResourceType = resource.ResourceTypeName,
                FolderPath = resource.FolderPath,
                OrganizationName = GetOrganizationName(organization),
                OrganizationId = GetOrganizationId(organization)
            };
        }

        public object Build(ResourceProperties resourceProperties)
        {
            var organization = GetOrganization( resourceProperties );

            return new
            {
                Id = resourceProperties.Id.ToString(),
                Name = resourceProperties.Name.Value,
                ResourceType = resourceProperties.ResourceType,
                FolderPath = resourceProperties.FolderPath,
                OrganizationName = GetOrganizationName( organization ),
                OrganizationId = GetOrganizationId( organization )
            };
        }

        /// <summary>
        /// Returns null when the policy is missing, or when it is present without an organization;
        /// the two helpers below turn that null into an empty name and a null id.
        /// </summary>
        private static Organization GetOrganization(ResourceProperties resourceProperties)
        {
            if (
                resourceProperties.Policy.HasValue == false ||
                resourceProperties.Policy.Value.Organization.HasValue == false)
            {
                return null;
            }

            return resourceProperties.Policy.Value.Organization.Value;
        }

        private static Guid? GetOrganizationId(Organization organization)
        {
            return organization?.Id;
        }

        /// <summary>
        /// Returns empty rather than null, unlike GetOrganizationId, so the logged name is always a
        /// string.
        /// </summary>
        private static string GetOrganizationName(Organization organization)
        {
            if (organization == null)
                return String.Empty;

            return organization.Name.Value;
        }
    }
}
