using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Loads a resource named by a string (its id, or its escaped path) in the request's organization, as
    /// ResourcePathLoader does for a parsed path: StringParsingResourceLoader reads the string.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IResourceLoader<string>) })]
    public class StringResourceLoader : IResourceLoader<string>
    {
        private readonly IOrganization _organization;
        private readonly IStringParsingResourceLoader _loader;

        public StringResourceLoader(IOrganization organization, IStringParsingResourceLoader loader)
        {
            _organization = organization;
            _loader = loader;
        }

        public Guid? ResolvePath(string identifier) => _loader.ResolvePath(identifier, _organization);

        public Resource GetResourceForRead(string identifier) => _loader.GetResourceForRead(identifier, _organization);

        public ResourceProperties GetResourceProperties(string identifier) => _loader.GetResourceProperties(identifier, _organization);
    }
}
