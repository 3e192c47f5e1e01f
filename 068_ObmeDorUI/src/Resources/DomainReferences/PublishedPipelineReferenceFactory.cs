/*
 * Creates pipeline references that resolve against PublishedPipelineResource entries in the
 * repository rather than PipelineResource, but otherwise wired the same way. Each reference wraps
 * the given state and gets this factory's hydrater, data source and process script factories,
 * template hydrater and warehouse reporting provider.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Repository;



using ObmeDor.Core.DomainModel.Processing;


namespace ObmeDor.UI.Resources.DomainReferences
{
    public class PublishedPipelineReferenceFactory : IPipelineReferenceFactory
    {
        /// <summary>
        /// Resolver for every reference this factory creates.
        /// </summary>
        private readonly IRepository _repository;
        private readonly IPipelineHydrater _pipelineHydrater;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public PublishedPipelineReferenceFactory(IRepository repository, IPipelineHydrater pipelineHydrater, IDataSourceReferenceFactory dataSourceReferenceFactory, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _repository = repository;
            this._pipelineHydrater = pipelineHydrater;
            this._dataSourceReferenceFactory = dataSourceReferenceFactory;
            this._processScriptReferenceFactory = processScriptReferenceFactory;
            this._templateReferenceHydrater = templateReferenceHydrater;
            this._optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public IPipelineReference CreatePipelineReference(IPipelineReferenceState referenceState)
        {
            // Passes itself as the pipeline reference factory, so pipelines hydrated from a
            // published reference create their nested pipeline references as published ones too.
            // The given state object is wrapped, not copied, and resolution writes into it.
            return new PipelineReference<PublishedPipelineResource>(new PersistedPipelineReference<PublishedPipelineResource>(_repository, referenceState), 
                _pipelineHydrater,
                this, 
                this._dataSourceReferenceFactory,
                this._processScriptReferenceFactory,
                this._templateReferenceHydrater, 
                this._optimizeForWarehouseReportingProvider);
        }
    }
}
