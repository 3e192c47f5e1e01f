/*
 * Builds update on-demand refresh analysis jobs. Each new job receives the model, resource
 * repository, published model resource provider, support evaluator and cube identifiers generator
 * that were injected into this factory. The job type is internal and excluded from automatic
 * registration, so this factory is how the shown code obtains one. The factory itself is
 * registered per dependency, so each consumer that resolves the interface gets its own factory.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Processing.OnDemandRefresh;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Processing.OnDemandRefresh
{
    [InstancePerDependency(As = new[] { typeof(IUpdateOnDemandRefreshAnalysisInfoJobFactory) })]
    internal class UpdateOnDemandRefreshAnalysisInfoJobFactory : IUpdateOnDemandRefreshAnalysisInfoJobFactory
    {
        private readonly IReadOnlyModel _model;
        private readonly IResourceRepository _resourceRepository;
        private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;
        private readonly OnDemandRefreshSupportEvaluator _onDemandRefreshSupportEvaluator;
        private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;

        public UpdateOnDemandRefreshAnalysisInfoJobFactory(
            IReadOnlyModel model,
            IResourceRepository resourceRepository,
            IPublishedModelResourceProvider publishedModelResourceProvider,
            OnDemandRefreshSupportEvaluator onDemandRefreshSupportEvaluator,
            ICubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            _model = model;
            _resourceRepository = resourceRepository;
            _publishedModelResourceProvider = publishedModelResourceProvider;
            _onDemandRefreshSupportEvaluator = onDemandRefreshSupportEvaluator;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        }

        // Each call returns a new job, but every job from this factory shares the same dependency
        // instances. The constructor arguments must stay in the job constructor's order.
        public IUpdateOnDemandRefreshAnalysisInfoJob CreateJob() =>
            new UpdateOnDemandRefreshAnalysisInfoJob(_model, _resourceRepository, _publishedModelResourceProvider, _onDemandRefreshSupportEvaluator, _cubeIdentifiersGenerator);
    }
}
