using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Resolves a resource path inside the organization passed in, through the path loader bound to
    /// that organization (ResourcePathLoader). BrandingProvider builds it over the insecure resource service;
    /// the container's IResourcePathLoader is OrganizationResourcePathLoader.
    /// </summary>
    public class ContextualResourcePathLoader : IResourcePathLoader
    {
        private readonly IContextualResourceService _resourceService;

        public ContextualResourcePathLoader(IInsecureResourceService resourceService)
        {
            _resourceService = resourceService;
        }

        public Guid? ResolvePath(IResourcePath identifier, IOrganization organization)
            => new ResourcePathLoader(organization, _resourceService).ResolvePath(identifier);

        public Resource GetResourceForRead(IResourcePath identifier, IOrganization organization)
            => new ResourcePathLoader(organization, _resourceService).GetResourceForRead(identifier);

        public ResourceProperties GetResourceProperties(IResourcePath identifier, IOrganization organization)
            => new ResourcePathLoader(organization, _resourceService).GetResourceProperties(identifier);
    }
}
