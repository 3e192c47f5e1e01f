/*
 * Runs a warehouse initialization job for the model in the given operation context. It then
 * broadcasts to clients that this model resource's warehouse was initialized and returns a result
 * built from the finished job. The steps run strictly in order: create, await, broadcast, build
 * the result.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.UI.Helper
{
    public class WarehouseInitializer : IWarehouseInitializer
    {
        private Warehouse.IInitializeWarehouseJobFactory initializeWarehouseJobFactory;
        private IWarehouseInitializationResultFactory warehouseInitializationResultFactory;
        private Resources.IModelResourceBase modelResource;
        private Core.DomainModel.IReadOnlyModel model;
        private Core.DomainModel.IWarehouseOperationContext warehouseOperationContext;
        private Pelvazo.Web.Core.IClientMessageSender clientMessageSender;

        public WarehouseInitializer(Warehouse.IInitializeWarehouseJobFactory initializeWarehouseJobFactory, IWarehouseInitializationResultFactory warehouseInitializationResultFactory, Resources.IModelResourceBase modelResource, Core.DomainModel.IReadOnlyModel model, Core.DomainModel.IWarehouseOperationContext warehouseOperationContext, Pelvazo.Web.Core.IClientMessageSender clientMessageSender)
        {
            this.initializeWarehouseJobFactory = initializeWarehouseJobFactory;
            this.warehouseInitializationResultFactory = warehouseInitializationResultFactory;
            this.modelResource = modelResource;
            this.model = model;
            this.warehouseOperationContext = warehouseOperationContext;
            this.clientMessageSender = clientMessageSender;
        }

        public async Task<IWarehouseInitializationResult> InitializeWarehouse(CancellationToken cancellationToken)
        {
            var initializeWarehouseJob = initializeWarehouseJobFactory.CreateInitializeWarehouseJob(model, warehouseOperationContext);
            // The job logs to Serilog's static logger. If it throws or is cancelled, the exception
            // propagates, so there is no broadcast and no result. ConfigureAwait(false) lets the
            // remaining steps run off the caller's context.
            await initializeWarehouseJob.RunAsync(Log.Logger, cancellationToken).ConfigureAwait(false);
            // The event carries the resource's persisted Id, read by casting to IPersistedObject,
            // which throws InvalidCastException if the instance lacks that interface.
            clientMessageSender.Broadcast(new Controllers.Helper.WarehouseInitializedEvent(((GarmeFen.Core.Persistence.IPersistedObject)modelResource).Id));
            // The factory receives the same job instance that has just completed.
            return warehouseInitializationResultFactory.CreateResult(initializeWarehouseJob);
        }
    }
}
