/*
 * Lists the child resources of one resource or of every root folder over two GET endpoints, both
 * behind the NewResourceApi feature switch. Both endpoints resolve a ResourceProperties first and
 * pass it to CreateChildResources. That method searches the children of that id and maps each
 * child to a ResourceInfo record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Web.Http;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Api;

[ApiClass("resource")]
public class ResourceApiController : ApiController
{
    private readonly IUserResourceService resources;
    private readonly IOrganization        organization;
    private readonly IResourcePathFactory pathFactory;
    private readonly IResourceIdentifierResourceLoader resourceLoader;
    private readonly IOrganizationSource organizationSource;

    public ResourceApiController(IUserResourceService resources,
                                 IOrganizationSource  organizationSource,
                                 IOrganization  organization,
                                 IResourcePathFactory pathFactory,
                                 IResourceIdentifierResourceLoader resourceLoader)
    {
        this.resources = resources;
        this.organizationSource = organizationSource;
        this.organization = organization;
        this.pathFactory = pathFactory;
        this.resourceLoader = resourceLoader;
    }
 
    /// <summary>
    /// Returns one inner sequence per root resource, each holding that root's children, so callers
    /// get a nested list rather than a flat one.
    /// </summary>
    [Pelvazo.Web.Core.Api.ApiMethod.Get("list", 
        "List root folder resources", 
        FeatureSwitch = "NewResourceApi")
    ]
    public IEnumerable<IEnumerable<ResourceInfo>> List() 
    {
        // The organization is read from organizationSource on each call, while ListBy uses the
        // injected organization instead.
        var resourceProperties = resources.GetRootResourceProperties(organizationSource.Organization,
                                                                     IncludeRootFolders.All);
        // Select is deferred, so each root's child search runs only as the outer sequence is
        // enumerated.
        return resourceProperties.Select(CreateChildResources);
    }
    
    [Pelvazo.Web.Core.Api.ApiMethod.Get("listBy/{*resource}", 
                    "List resources by path or id",
                    FeatureSwitch = "NewResourceApi")
    ]
    public IEnumerable<ResourceInfo> ListBy([FromUri, Description("Path to the resource, or its ID.")]
                                            IResourceIdentifier resource)
    {
        var resourceProperties = resourceLoader.GetResourceProperties(resource, organization);
        // A null result from the loader means the path or id matched nothing, which is reported as
        // 404 with the identifier in the message.
        if (resourceProperties is null)
            throw new ApiException(HttpStatusCode.NotFound, $"Couldn't find resource '{resource}'");

        return CreateChildResources(resourceProperties);
    }

    private IEnumerable<ResourceInfo> CreateChildResources(ResourceProperties resourceProperties)
    {
        // Each child's name and path use the default culture, and the path is taken in escaped
        // form.
        return resources.SearchChildResourceProperties(resourceProperties.Id)
                        .Select(r => new ResourceInfo(r.Id,
                                                      r.Name.DefaultCultureValue,
                                                      pathFactory.Create(r).EscapedPath,
                                                      r.ResourceType));
    }
}

[Description("Information about a resource.")]
public record ResourceInfo(
    [Description("Id of the resource.")]
    Guid Id, 
    [Description("Name of the resource, in the default culture.")]
    string Name, 
    [Description("Path to the resource, in the default culture.")]
    string Path, 
    [Description("Type of the resource, in the default culture.")]
    string Type);
