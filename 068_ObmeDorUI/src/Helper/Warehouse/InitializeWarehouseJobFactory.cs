/*
 * Builds warehouse initialization jobs. Each call creates a new InitializeWarehouseJob with a new
 * CreateWarehouseJob bound to the given model and operation context. The injected
 * structure-scripts job factory is shared by every job this factory creates.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.UI.Helper.Warehouse
{
    public class InitializeWarehouseJobFactory : IInitializeWarehouseJobFactory
    {
        private readonly IParallelStructureScriptsJobFactory parallelStructureScriptsJobFactory;

        public InitializeWarehouseJobFactory(IParallelStructureScriptsJobFactory parallelStructureScriptsJobFactory)
        {
            this.parallelStructureScriptsJobFactory = parallelStructureScriptsJobFactory;
        }

        /// <summary>
        /// Nothing is cached, so a job created with one model or context never sees another; the
        /// model is passed both to the initialize job and to the create-warehouse job it wraps.
        /// </summary>
        public IInitializeWarehouseJob CreateInitializeWarehouseJob(IReadOnlyModel model, IWarehouseOperationContext warehouseOperationContext)
        {
            return new InitializeWarehouseJob(
                model: model,
                parallelStructureScriptsJobFactory: parallelStructureScriptsJobFactory,
                createWarehouseJob: new CreateWarehouseJob(warehouseOperationContext, model));
        }
    }
}
