/*
 * Builds a view state provider for whatever repository the caller supplies, pairing it with the
 * single resource view state factory injected into this shared instance.
 */
namespace GarmeFen.Portal.Modules
{
    using Autofac.AttributeExtensions;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Resources;

    [SingleInstance(As = [typeof(IStatePocketViewStateProviderFactory)])]
    public class StatePocketViewStateProviderFactory : IStatePocketViewStateProviderFactory
    {
        private readonly IResourceViewStateFactory _viewStateFactory;

        public StatePocketViewStateProviderFactory(IResourceViewStateFactory viewStateFactory)
        {
            this._viewStateFactory = viewStateFactory;
        }

        public IStatePocketViewStateProvider Create(IViewStateRepository viewStateRepository)
        {
            // Each call creates a new provider and nothing is cached, so two calls with the same
            // repository return two separate providers.
            return new StatePocketViewStateProvider(this._viewStateFactory, viewStateRepository);
        }
    }
}
