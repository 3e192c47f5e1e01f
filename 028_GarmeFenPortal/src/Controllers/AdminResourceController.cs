/*
 * Exposes admin actions over an organization's resource tree, addressed by path strings. Both
 * actions resolve a path to a resource id through the optional path loader for the injected
 * organization, then load the resource through the write-access resource service. Listing returns
 * the children's id, name and type as JSON, and deletion passes the resource to the repository. A
 * path that resolves to nothing becomes a ResourceNotFoundException naming the path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;
using static Pelvazo.Web.Core.Mvc.JsonNetResult;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(null, OrganizationRoute = true, AllowAnonymous = true)]   
    [SystemAdministratorsOnly]
    public class AdminResourceController : Controller
    {
        public AdminResourceController(IOptionalOrganizationResourcePathLoader resourcePathLoader, 
            IUserResourceService resourceService, IResourceRepository resourceRepository, IOrganization organization)
        {
            this.resourcePathLoader = resourcePathLoader;
            this.resourceService = resourceService;
            this.resourceRepository = resourceRepository;
            this.organization = organization;
        }

        /// <summary>
        /// Maps the optional resource to summaries of its children and wraps them in a JSON result
        /// with Create. OrNull turns an empty result into null, so the throw fires only when the
        /// path did not resolve. A resource with no children still yields an empty list.
        /// </summary>
        public JsonNetResult<IEnumerable<ResourceInfo>> ListResources(string folderPath)
        {

            var resource = GetResource(folderPath);

            var childResources = resource
                .Select(r => r.GetChildResourceProperties().Select(c => new ResourceInfo(c)));
            
            return childResources.Select(Create).OrNull() ?? throw new ResourceNotFoundException(folderPath);
        }

        public void DeleteResource(string resourcePath)
        {
            var resource = GetResource(resourcePath).OrNull()
                           ?? throw new ResourceNotFoundException(resourcePath);
            
            resourceRepository.Delete(resource);
        }

        /// <summary>
        /// Yields an empty Maybe when the path does not resolve, so the resource service is called
        /// only for a found id.
        /// </summary>
        private Maybe<Resource> GetResource(string folderPath)
        {
            return resourcePathLoader.ResolvePath(folderPath, organization).Maybe()
                .Select(id => resourceService.GetResourceForWrite(id));
        }

        public class ResourceNotFoundException : Exception
        {
            public ResourceNotFoundException(string resourcePath) : base($"Failed to find resource ({resourcePath})") {}
        }
        
        public class ResourceInfo
        {
            public ResourceInfo(ResourceProperties resource)
            {
                Id = resource.Id;
                Name = resource.Name.Value;
                Type = resource.ResourceType;
            }
            
            public Guid Id { get; }
            public string Name { get; }
            public string Type { get; }
        }
        
        private readonly IOptionalOrganizationResourcePathLoader resourcePathLoader;
        private readonly IUserResourceService resourceService;
        private readonly IResourceRepository resourceRepository;
        private readonly IOrganization organization;
    }
}
