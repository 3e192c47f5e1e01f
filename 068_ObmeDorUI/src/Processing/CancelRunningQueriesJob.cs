/*
 * Background job that asks the query cancellation manager to cancel the running queries for the
 * warehouse identified by the injected operation context's command executor. The call runs inside
 * a debug-level tracing activity, and a failure is recorded on that activity as a warning instead
 * of leaving the job.
 */
using System.Threading;
using Serilog;
using SerilogTracing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.Processing
{
    public class CancelRunningQueriesJob : Job, ICancelRunningQueriesJob
    {
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly IQueryCancellationContextManager queryCancellationContextManager;

        public CancelRunningQueriesJob(IWarehouseOperationContext warehouseOperationContext,
            IQueryCancellationContextManager queryCancellationContextManager)
        {
            this.warehouseOperationContext = warehouseOperationContext;
            this.queryCancellationContextManager = queryCancellationContextManager;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            using (var activity = logger.StartActivity(Serilog.Events.LogEventLevel.Debug, "Cancelling running queries"))
            {
                try
                {
                    queryCancellationContextManager.CancelRunningQueries(warehouseOperationContext.CommandExecutor.WarehouseIdentifier);
                }
                catch (System.Exception ex)
                {
                    // The exception is caught here and does not reach the job runner; the activity
                    // is completed at Warning level with the exception attached.
                    activity.Complete(Serilog.Events.LogEventLevel.Warning, ex);
                }
            }
        }
    }
}
