/*
 * Builds URLs for resources and permalinks through the absolute URL resolver's Action method. Each
 * resource overload first turns a resource id or its properties into a resource path, then wraps
 * it as route values: portal links target Resource's Open action, and consumer pages target Home's
 * Index.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;

namespace Pelvazo.Web.Core.Api;

[SingleInstance(As = [typeof(IResourceUrlResolver)])]
public class ResourceUrlResolver(IAbsoluteUrlResolver urlResolver, IResourcePathFactory pathFactory): IResourceUrlResolver
{
    public string Portal(Guid resourceId) => Url("Open", pathFactory.Create(resourceId));

    public string Portal(ResourceProperties resourceProperties) => Url("Open", pathFactory.Create(resourceProperties));

    public string ConsumerPage(Guid resourceId) => Url("Index", "Home", pathFactory.Create(resourceId));

    public string ConsumerPage(ResourceProperties resourceProperties) => Url("Index", "Home", pathFactory.Create(resourceProperties));

    public string Permalink(Permalink permalink) => urlResolver.Action("Share", "Home", new { slid = permalink.LinkId, urlSlug = permalink.Slug, hidden = true });

    /// <summary>
    /// Portal links go through this overload, which fixes the controller to Resource.
    /// </summary>
    string Url(string action, IResourcePath resourcePath) => Url(action, "Resource", resourcePath);

    string Url([AspMvcAction] string action, [AspMvcController] string controllerName, IResourcePath resourcePath) => 
        urlResolver.Action(action, controllerName, new ResourcePathRoute(resourcePath));
}
