/*
 * Creates pipeline references that resolve against PipelineResource entries in the repository.
 * Each reference wraps the given state in a PersistedPipelineReference and receives this factory's
 * hydrater, data source and process script factories, template hydrater and warehouse reporting
 * provider.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Repository;



using ObmeDor.Core.DomainModel.Processing;


namespace ObmeDor.UI.Resources.DomainReferences
{
    public class PipelineReferenceFactory : IPipelineReferenceFactory
    {
        /// <summary>
        /// Used as the resolver for every reference created here.
        /// </summary>
        private readonly IRepository _repository;
        private readonly IPipelineHydrater _pipelineHydrater;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public PipelineReferenceFactory(IRepository repository, IPipelineHydrater pipelineHydrater, IDataSourceReferenceFactory dataSourceReferenceFactory, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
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
            // Passes itself as the pipeline reference factory, so pipelines hydrated through the
            // new reference create their nested pipeline references here too and keep resolving
            // PipelineResource rather than another resource type. The state object is wrapped, not
            // copied, so resolution updates it in place.
            return new PipelineReference<PipelineResource>(new PersistedPipelineReference<PipelineResource>(_repository, referenceState),
                this._pipelineHydrater,
                this, 
                this._dataSourceReferenceFactory,
                this._processScriptReferenceFactory,
                this._templateReferenceHydrater,
                this._optimizeForWarehouseReportingProvider);
        }
    }
}
