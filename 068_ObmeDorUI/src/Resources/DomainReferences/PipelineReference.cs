/*
 * Pipeline reference that loads and rebuilds the full pipeline on demand. Identity, validity,
 * naming, redirection and state all go to a PersistedPipelineReference. It also keeps the hydrater
 * and the factories and providers that the hydrater needs, so the returned pipeline can create its
 * own references to other pipelines, data sources, process scripts and templates. Equality and
 * hashing go through the resolving Id.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using System;
using System.Diagnostics;
using ObmeDor.UI.Localization;
using GarmeFen.Core.Resources;

using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [DebuggerDisplay("Reference to pipeline: {Name}")]
    public class PipelineReference<T> : IPipelineReference, IHasStateReference<IPipelineReferenceState>, IResourcePointer where T : ModellerResource<IPipelineState>
    {
        /// <summary>
        /// Holds all reference state; every identity and redirect member below forwards here.
        /// </summary>
        private readonly PersistedPipelineReference<T> _persistedPipelineReference;
        private readonly IPipelineHydrater _pipelineHydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public PipelineReference(PersistedPipelineReference<T> reference,
            IPipelineHydrater pipelineHydrater,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _persistedPipelineReference = reference;
            _pipelineHydrater = pipelineHydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
            _processScriptReferenceFactory = processScriptReferenceFactory;
            _templateReferenceHydrater = templateReferenceHydrater;
            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public DomainObjectId Id => _persistedPipelineReference.Id;

        /// <summary>
        /// Each call resolves, loads and hydrates again; nothing is cached here.
        /// </summary>
        public IPipeline Resolve()
        {
            var resource = _persistedPipelineReference.ResolveResource();
            if (resource == null)
                return new NullPipeline(Name ?? PipelineText.UnknownPipeline);

            // Hydrates from the resource's stored state with this reference's factories, so
            // references inside the pipeline are created by those same factories.
            return _pipelineHydrater.Hydrate(resource.Data, 
                this._pipelineReferenceFactory, 
                this._dataSourceReferenceFactory, 
                this._processScriptReferenceFactory, 
                this._templateReferenceHydrater, 
                this._optimizeForWarehouseReportingProvider);
        }

        public bool IsValid => _persistedPipelineReference.IsValid;
        public string Name => _persistedPipelineReference.Name;

        Guid IResourcePointer.Id => ((IResourcePointer)_persistedPipelineReference).Id;
        GarmeFen.Core.Localization.LocalizableString IResourcePointer.Name => ((IResourcePointer)_persistedPipelineReference).Name;

        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
            _persistedPipelineReference.RedirectToPersistedResource(persistedResourceId);
        }

        public void RedirectToResource(ResourceProperties resourceProperties)
        {
            _persistedPipelineReference.RedirectToResource(resourceProperties);
        }

        public override bool Equals(object? obj)
        {
            // Matches any IPipelineReference, whatever its class, whose domain object id equals
            // this one. Reading this side's Id can resolve through the repository.
            return obj is IPipelineReference pipelineReference && Id.Equals(((IDomainObjectReference)pipelineReference).Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Returns the same state object that the persisted reference updates, not a copy.
        /// </summary>
        public IPipelineReferenceState State => _persistedPipelineReference.State;
    }
}
