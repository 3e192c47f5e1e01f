using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Resolves a content path to its application-relative URL. <see cref="Instance"/> is the content URL resolver
    /// for code the container doesn't build (theme building, view models); the portal sets the container's instance
    /// at start.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IContentUrlResolver) })]
    public class ContentUrlResolver : IContentUrlResolver
    {
        public static IContentUrlResolver Instance { get; set; }

        private readonly IUrlResolver _urlResolver;

        public ContentUrlResolver(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }

        public string Create(ContentPath contentPath) => _urlResolver.Content("~/" + contentPath.Path);
    }
}
