/*
 * Declares resolving a raw path to a resource Guid or a readable resource, using the fallback
 * organization when the path names none.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    public interface IOptionalOrganizationResourcePathLoader
    {
        /// <summary>
        /// The nullable Guid allows a path to resolve to nothing.
        /// </summary>
        Guid? ResolvePath(string rawPath, IOrganization fallbackOrganization);
        Resource GetResourceForRead(string rawPath, IOrganization fallbackOrganization);
    }
}
