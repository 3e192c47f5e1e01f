using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Sub-resource lists for a model given by the caller rather than by the request's context
    /// (CubeRoleNameResolver works from a role of any model); written from its caller.
    /// </summary>
    [InstancePerDependency]
    public class GlobalModelSubResourcePropertiesProvider
    {
        private readonly IContextualResourceService _contextualResourceService;

        public GlobalModelSubResourcePropertiesProvider(IContextualResourceService contextualResourceService)
        {
            _contextualResourceService = contextualResourceService;
        }

        /// <summary>
        /// The published sub-resources (pipelines, data sources, roles...) found under the model.
        /// </summary>
        public IModelSubResourcePropertiesProvider PublishedSubResources(ModelResource model) =>
            new PublishedModelSubResourcePropertiesProvider(new GivenModelResourcePropertiesProvider(model), _contextualResourceService);

        private class GivenModelResourcePropertiesProvider : IModelResourcePropertiesProvider
        {
            private readonly ModelResource _model;

            public GivenModelResourcePropertiesProvider(ModelResource model) => _model = model;

            public ResourceProperties FindModelResourceProperties() => _model.Properties;
        }
    }
}
