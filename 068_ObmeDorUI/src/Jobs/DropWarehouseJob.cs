/*
 * Drops the warehouse through the command executor of the operation context. A WarehouseException
 * is logged as a warning and stored instead of escaping PerformAction, and IsInError then reports
 * the job as failed.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Threading;

    using Serilog;

    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.Core.Warehouse;


    #endregion

    public class DropWarehouseJob : Job
    {
        private readonly IWarehouseOperationContext warehouseOperationContext;

        public DropWarehouseJob(IWarehouseOperationContext warehouseOperationContext)
        {
            this.warehouseOperationContext = warehouseOperationContext;
        }

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                this.warehouseOperationContext.CommandExecutor.DropWarehouse();
            }
            catch (WarehouseException ex)
            {
                logger.Warning(ex, "Failed to drop warehouse");
                WarehouseException = ex;
            }
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.TerminateAndBubbleException;

        /// <summary>
        /// Null unless the drop threw a WarehouseException; other exception types are not caught
        /// and propagate out of PerformAction.
        /// </summary>
        public WarehouseException WarehouseException { get; private set; }

        protected override bool IsInError => WarehouseException != null;
    }
}
