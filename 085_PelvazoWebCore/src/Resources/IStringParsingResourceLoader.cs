/*
 * Declares turning a string identifier, read within the given organization, into a resource Guid,
 * a readable resource or its properties.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    public interface IStringParsingResourceLoader
    {
        /// <summary>
        /// The nullable Guid allows an identifier to resolve to nothing.
        /// </summary>
        Guid? ResolvePath(string identifier, IOrganization organization);

        Resource GetResourceForRead(string identifier, IOrganization organization);

        ResourceProperties GetResourceProperties(string identifier, IOrganization organization);
    }
}
