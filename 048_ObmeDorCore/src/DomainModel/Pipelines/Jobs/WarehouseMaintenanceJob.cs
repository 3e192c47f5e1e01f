/*
 * Runs warehouse maintenance as a single ShrinkDatabase command through the operation context's
 * executor, passing the reorganize flag given at construction. A WarehouseException is logged and
 * stored so IsInError reports it; any other exception propagates out of PerformAction.
 */
using System;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;

using ObmeDor.Core.Jobs;
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{

    public class WarehouseMaintenanceJob
        : Job, IWarehouseMaintenanceJob
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly bool _reorganizeData;

        public WarehouseMaintenanceJob(IWarehouseOperationContext warehouseOperationContext,
            bool reorganizeData)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _reorganizeData = reorganizeData;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override bool IsInError => Exception != null;

        protected override void PerformAction(
            ILogger logger,
            CancellationToken cancellationToken)
        {
            try
            {
                logger.Debug("Performing warehouse maintenance");
                PerformWarehouseMaintenance(logger, cancellationToken);
                logger.Debug("Finished performing warehouse maintenance");
            }
            catch (WarehouseException e)
            {
                logger.Warning(e, "An error occurred while performing warehouse maintenance");
                // Only warehouse errors are captured here; cancellation and other exceptions are
                // not caught.
                Exception = e;
            }
        }

        private void PerformWarehouseMaintenance(ILogger logger, CancellationToken cancellationToken)
        {
            // The fixed first argument 5 and the constructor's flag are passed through unchanged,
            // and the executor decides what they mean.
            _warehouseOperationContext.CommandExecutor.ShrinkDatabase(
                5,
                _reorganizeData,
                logger,
                cancellationToken);
        }

        public Exception Exception { get; private set; }

    }

}
