/*
 * Declares resolving an OrganizationResourcePath to a resource Guid, a resource opened for
 * reading, or its properties.
 */
using System;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    public interface IOrganizationResourcePathLoader
    {
        /// <summary>
        /// The nullable result allows for a path with no match.
        /// </summary>
        Guid? ResolvePath(OrganizationResourcePath identifier);
        Resource GetResourceForRead(OrganizationResourcePath identifier);
        ResourceProperties GetResourceProperties(OrganizationResourcePath identifier);
    }
}
