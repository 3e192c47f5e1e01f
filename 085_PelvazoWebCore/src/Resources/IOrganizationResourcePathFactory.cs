using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Constructs an <see cref="OrganizationResourcePath"/>
    /// </summary>
    public interface IOrganizationResourcePathFactory
    {
        /// <summary>
        /// Build an <see cref="OrganizationResourcePath"/> from a resource guid
        /// </summary>
        /// <param name="resourceId"></param>
        OrganizationResourcePath Build(Guid resourceId);

        /// <summary>
        /// Build an <see cref="OrganizationResourcePath"/> from a string.  The string may or may not contain an organization portion
        /// </summary>
        /// <param name="pathMaybeWithOrganization"></param>
        /// <param name="fallbackOrganization">The organization that the path is assumed to live in if the path does not contain an organization</param>
        OrganizationResourcePath Build(string pathMaybeWithOrganization, IOrganization fallbackOrganization);

        /// <summary>
        /// Build an <see cref="OrganizationResourcePath"/> from a <see cref="ResourcePath"/>.  The <see cref="ResourcePath"/> may or may not contain an organization portion
        /// </summary>
        /// <param name="pathMaybeWithOrganization"></param>
        /// <param name="fallbackOrganization">The organization that the path is assumed to live in if the path does not contain an organization</param>
        OrganizationResourcePath Build(IResourcePath pathMaybeWithOrganization, IOrganization fallbackOrganization);
    }
}
