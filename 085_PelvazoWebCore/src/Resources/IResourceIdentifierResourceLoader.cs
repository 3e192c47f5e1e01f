/*
 * Declares loading a resource for reading, or only its properties, from a resource identifier that
 * is interpreted within the given organization.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceIdentifierResourceLoader
    {
        Resource GetResourceForRead(IResourceIdentifier identifier, IOrganization organization);

        ResourceProperties GetResourceProperties(IResourceIdentifier identifier, IOrganization organization);
    }
}
