/*
 * Builds a read-only model view over either a draft or a published model resource, assembling a
 * fresh graph of providers and reference factories on each Create call. Injected services are kept
 * in fields and passed into these per-call objects. Only the sub-resource properties provider and
 * the pipeline reference factory differ between the two resource kinds. One repository is built
 * per call and shared by the data source, process script and pipeline factories, so the references
 * they produce resolve through the same repository. The graph is built in dependency order and
 * returned wrapped in a ReadOnlyModelProxy.
 */
using Autofac.AttributeExtensions;
using OneOf;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;

// ReSharper disable once CheckNamespace
namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Autofac registration: each resolution of IReadOnlyModelFactory gets a new instance, exposed
    /// only under that interface.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IReadOnlyModelFactory) })]
    public class ReadOnlyModelFactory : IReadOnlyModelFactory
    {
        // Only stores the injected services; no objects are built until Create runs.
        public ReadOnlyModelFactory(IInsecureResourceService insecureResourceService,
            IResourceRepository resourceRepository, IProcessScriptHydrater processScriptHydrater,
            IResourceAncestryService resourceAncestryService,
            ILastKnownPipelineDefinitionStateGenerator lastKnownPipelineDefinitionStateGenerator,
            ICommonPipelineDefinitionReferenceFactory commonPipelineDefinitionReferenceFactory,
            IDataSourceHydrater dataSourceHydrater, IPipelineHydrater pipelineHydrater)
        {
            _insecureResourceService = insecureResourceService;
            _resourceRepository = resourceRepository;
            _processScriptHydrater = processScriptHydrater;
            _resourceAncestryService = resourceAncestryService;
            _lastKnownPipelineDefinitionStateGenerator = lastKnownPipelineDefinitionStateGenerator;
            _commonPipelineDefinitionReferenceFactory = commonPipelineDefinitionReferenceFactory;
            _dataSourceHydrater = dataSourceHydrater;
            _pipelineHydrater = pipelineHydrater;
        }

        // Adapts a model resource to IOptimizeForWarehouseReportingProvider; the property reads
        // the model's Data on each access instead of caching the value.
        private class InstanceOptimizeForWarehouseReportingProvider : IOptimizeForWarehouseReportingProvider
        {
            private readonly IModelResourceBase _model;

            public InstanceOptimizeForWarehouseReportingProvider(IModelResourceBase model)
            {
                _model = model;
            }

            public OptimizeForWarehouse OptimizeForWarehouseReporting => _model.Data.OptimizeForWarehouseReporting;
        }

        public IReadOnlyModel Create(OneOf<ModelResource, PublishedModelResource> model)
        {
            // Collapses the union to the common Resource base so the providers below need no
            // branching.
            var resource = model.Match(m => (Resource)m, m => m);

            var modelResourceProvider = new ModelResourceProvider(resource, _insecureResourceService);
            var modelResourcePropertiesProvider = new ModelResourcePropertiesProvider(resource);
            // Draft models build sub-resource properties from the resource provider, published
            // ones from the properties provider.
            var modelSubResourcePropertiesProvider = model.Match<IModelSubResourcePropertiesProvider>(_ =>
                    new ModelSubResourcePropertiesProvider(modelResourceProvider, _insecureResourceService),
                _ => new PublishedModelSubResourcePropertiesProvider(modelResourcePropertiesProvider,
                    _insecureResourceService));

            // This single repository is shared by every factory below, so it must be built before
            // them.
            var repository = new Repository.Repository(_resourceRepository, modelResourceProvider,
                _insecureResourceService);
            var additionalDataSourcesProvider = new AdditionalDataSourcesProvider(repository,
                _insecureResourceService);
            var dataSourceReferenceFactory = new DataSourceReferenceFactory(repository,
                _dataSourceHydrater, additionalDataSourcesProvider);
            var processScriptReferenceFactory = new MutableProcessScriptReferenceFactory(repository,
                _processScriptHydrater);
            var outputStepTemplateReferenceFactory = new CommonOutputStepTemplateReferenceHydrater(
                _insecureResourceService, _lastKnownPipelineDefinitionStateGenerator, modelResourceProvider,
                _resourceAncestryService);
            // The union is upcast to IModelResourceBase here and again for the proxy; both cases
            // yield the same object.
            var optimizeForWarehouseReportingProvider =
                new InstanceOptimizeForWarehouseReportingProvider(
                    model.Match(m => (IModelResourceBase)m, m => m));

            // The draft or published case picks the pipeline factory type; both receive identical
            // arguments.
            var pipelineReferencesProvider = model.Match<IPipelineReferenceFactory>(
                _ => new PipelineReferenceFactory(repository, _pipelineHydrater, dataSourceReferenceFactory,
                    processScriptReferenceFactory, outputStepTemplateReferenceFactory,
                    optimizeForWarehouseReportingProvider),
                _ => new PublishedPipelineReferenceFactory(repository, _pipelineHydrater,
                    dataSourceReferenceFactory, processScriptReferenceFactory,
                    outputStepTemplateReferenceFactory, optimizeForWarehouseReportingProvider)
            );

            // The proxy gets the same data source and process script factory instances as the
            // pipeline factory; a new TimeZoneParameterFactory is made per call.
            return new ReadOnlyModelProxy(model.Match(m => (IModelResourceBase)m, m => m),
                new TimeZoneParameterFactory(), modelSubResourcePropertiesProvider,
                pipelineReferencesProvider, dataSourceReferenceFactory, processScriptReferenceFactory,
                _commonPipelineDefinitionReferenceFactory);
        }

        // Set once in the constructor and reused by every Create call on this instance.
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourceRepository _resourceRepository;
        private readonly IProcessScriptHydrater _processScriptHydrater;
        private readonly IResourceAncestryService _resourceAncestryService;
        private readonly ILastKnownPipelineDefinitionStateGenerator _lastKnownPipelineDefinitionStateGenerator;
        private readonly ICommonPipelineDefinitionReferenceFactory _commonPipelineDefinitionReferenceFactory;
        private readonly IDataSourceHydrater _dataSourceHydrater;
        private readonly IPipelineHydrater _pipelineHydrater;
    }
}
