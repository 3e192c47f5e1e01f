/*
 * Deletes old technical process log tasks for the work item's model and logs how many rows were
 * removed and how long the delete took. A failure is caught, stored in Exception and logged with
 * the model id instead of propagating. This holds even though the Fail error behavior is declared.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using GarmeFen.Core.Persistence.Sql;

namespace ObmeDor.UI.Processing
{
    public class PostProcessCleanupJob : Job
    {
        private ModelProcessWorkItem m_workItem;
        private ITechnicalProcessLogRepository m_technicalProcessLogRepository;
        private ILogger m_logger;

        public PostProcessCleanupJob(ModelProcessWorkItem workItem, ITechnicalProcessLogRepository technicalProcessLogRepository, ILogger logger)
        {
            this.m_workItem = workItem;
            this.m_technicalProcessLogRepository = technicalProcessLogRepository;
            this.m_logger = logger;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        public Exception Exception { get; private set; }

        /// <summary>
        /// Both log entries go through the logger given to the constructor, not the logger
        /// parameter.
        /// </summary>
        protected override void PerformAction(ILogger logger1, CancellationToken cancellationToken)
        {
            try
            {
                var stopwatch = Stopwatch.StartNew();
                // The stopwatch measures only this delete call, so the logged elapsed time
                // excludes the logging itself.
                var deleteCount = this.m_technicalProcessLogRepository.DeleteOldTasks(this.m_workItem.ModelId);
                stopwatch.Stop();
                this.m_logger.ForContext("RowsDeleted", deleteCount).Information("Post process clean up completed in ({ElapsedTime})", stopwatch.Elapsed);
            }
            catch (Exception ex)
            {
                // No exception propagates from here; callers must read Exception to learn the
                // cleanup failed.
                Exception = ex;
                this.m_logger.ForContext("ModelId", m_workItem.ModelId).Error(ex, "Failed to delete support logs during clean up");
            }
        }
    }
}
