using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// Builds the "ApiModel" client object: every controller the TypeScript client calls
    /// (<see cref="TypeScriptServiceAttribute"/>) with the URL of each action that has a route, so the page's
    /// script calls the server's API by the routes the server maps. Cached under the URL builder's key, as
    /// <see cref="IActionUrlBuilder.CacheKey"/> asks.
    /// </summary>
    public class ApiModelClientObjectBuilder : IClientObjectBuilder
    {
        private readonly IControllerDescriptorProvider _controllerDescriptorProvider;
        private readonly IActionUrlBuilder _actionUrlBuilder;

        public ApiModelClientObjectBuilder(IControllerDescriptorProvider controllerDescriptorProvider, IActionUrlBuilder actionUrlBuilder)
        {
            _controllerDescriptorProvider = controllerDescriptorProvider;
            _actionUrlBuilder = actionUrlBuilder;
        }

        public string Id => "ApiModel";
        public PelvazoCacheDependency CacheDependency => null;
        public CacheExpireType CacheExpireType => CacheExpireType.Application;
        public string CacheKey => _actionUrlBuilder.CacheKey;
        public bool OverridesExisting => true;

        public object Build()
        {
            return new ApiModel
            {
                Controllers = _controllerDescriptorProvider.ControllerDescriptors
                    .Where(c => c.IsDefined(typeof(TypeScriptServiceAttribute), true))
                    .Select(Controller)
                    .ToList()
            };
        }

        private ControllerApi Controller(ControllerDescriptor controller)
        {
            return new ControllerApi
            {
                Name = controller.ControllerName,
                Actions = controller.GetCanonicalActions()
                    .Select(a => new { a.ActionName, Url = _actionUrlBuilder.Build(a) })
                    .Where(a => a.Url != null)
                    .GroupBy(a => a.ActionName)
                    .ToDictionary(g => g.Key, g => g.First().Url)
            };
        }
    }
}
