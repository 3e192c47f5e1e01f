using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// Route values naming a resource by its path: the escaped path fills the routes'
    /// {*resourcePath} token (the property name is the token's name, as route values read it).
    /// </summary>
    public class ResourcePathRoute
    {
        public ResourcePathRoute(IResourcePath path)
        {
            resourcePath = path.EscapedPath;
        }

        // ReSharper disable once InconsistentNaming
        public string resourcePath { get; }
    }
}
