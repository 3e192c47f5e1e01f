/*
 * Creates a WarehousePreviewStateLookup for a given warehouse operation context. It combines that
 * per-call context with three collaborators injected once: the lookup of scripts modifying
 * pipelines, the preview state manager factory and the warehouse operation factory. Each Create
 * call returns a new lookup.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal class WarehousePreviewStateLookupFactory : IWarehousePreviewStateLookupFactory
    {
        private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;
        private readonly IWarehousePreviewStateManagerFactory _warehousePreviewStateManagerFactory;
        private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;

        public WarehousePreviewStateLookupFactory(
            IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup,
            IWarehousePreviewStateManagerFactory warehousePreviewStateManagerFactory,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
        {
            _scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
            _warehousePreviewStateManagerFactory = warehousePreviewStateManagerFactory;
            _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        }

        /// <summary>
        /// The context is the only per-call input. The injected collaborators are shared by every
        /// lookup this factory creates.
        /// </summary>
        public IWarehousePreviewStateLookup Create(IWarehouseOperationContext warehouseOperationContext)
        {
            return new WarehousePreviewStateLookup(warehouseOperationContext, _scriptsModifyingPipelinesLookup, _warehousePreviewStateManagerFactory,
                _warehouseOperationWithDependenciesFactory);
        }
    }
}
