/*
 * Deletes old rows from several stores, one store at a time and one batch at a time. Run passes
 * each cleanup method to CleanUpTable. CleanUpTable keeps calling it until a batch removes fewer
 * rows than the batch size, and writes timing records to the activity log as it goes. Each
 * age-based method skips its store when the configured age in days is zero or negative. Deleted
 * resources are removed with no age check.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using Pelvazo.Threading;

namespace GarmeFen.Resources.Events
{
    /// <summary>
	/// This is an odd way to make a background service run regularly - we're calling
	/// it as an action within an action.
	/// </summary>
    public class PersistenceCleaner : IBackgroundAction<NullConfig>
    {
        /// <summary>
        /// The stores and age settings below are all injected and only read after construction.
        /// </summary>
        IPersistenceManager persistence;
        IActivityLogRepository activityLogRepository;
        IApplicationLogRepository applicationLogRepository;
        ILogDetailsStringBuilder logDetailsBuilder;
        IMessageRepository messageRepository;
        ILicenseReportRepository licenseReportRepository;
        ITechnicalProcessLogRepository technicalProcessLogRepository;
        ISimpleProgressLogRepository simpleProgressLogRepository;
        ILongRunningCubeQueryRepository longRunningCubeQueryRepository;
        TechnicalProcessLogAgeDays technicalProcessLogAgeDays;
        ActivityLogAgeDays activityLogAgeDays;
        ApplicationLogAgeDays applicationLogAgeDays;
        TaskLogAgeDays taskLogAgeDays;
        LicenseReportAgeDays licenseReportAgeDays;
        LongRunningCubeQueryAgeDays longRunningQueryAgeDays;

        public PersistenceCleaner(
            IPersistenceManager persistence,
            IActivityLogRepository activityLogRepository,
            IApplicationLogRepository applicationLogRepository,
            ILogDetailsStringBuilder logDetailsBuilder,
            IMessageRepository messageRepository,
            ILicenseReportRepository licenseReportRepository,
            ITechnicalProcessLogRepository technicalProcessLogRepository,
            ISimpleProgressLogRepository simpleProgressLogRepository,
            ILongRunningCubeQueryRepository longRunningCubeQueryRepository,
            TechnicalProcessLogAgeDays technicalProcessLogAgeDays,
            ActivityLogAgeDays activityLogAgeDays,
            ApplicationLogAgeDays applicationLogAgeDays,
            TaskLogAgeDays taskLogAgeDays,
            LicenseReportAgeDays licenseReportAgeDays,
            LongRunningCubeQueryAgeDays longRunningQueryAgeDays
            )
        {
            this.persistence = persistence;
            this.activityLogRepository = activityLogRepository;
            this.applicationLogRepository = applicationLogRepository;
            this.logDetailsBuilder = logDetailsBuilder;
            this.messageRepository = messageRepository;
            this.licenseReportRepository = licenseReportRepository;
            this.technicalProcessLogRepository = technicalProcessLogRepository;
            this.simpleProgressLogRepository = simpleProgressLogRepository;
            this.longRunningCubeQueryRepository = longRunningCubeQueryRepository;
            this.technicalProcessLogAgeDays = technicalProcessLogAgeDays;
            this.activityLogAgeDays = activityLogAgeDays;
            this.applicationLogAgeDays = applicationLogAgeDays;
            this.taskLogAgeDays = taskLogAgeDays;
            this.licenseReportAgeDays = licenseReportAgeDays;
            this.longRunningQueryAgeDays = longRunningQueryAgeDays;
        }
        /// <summary>
        /// Runs all cleanups synchronously, in this fixed order, and only then returns an already
        /// completed task. A store is fully drained before the next one starts.
        /// </summary>
        public Task Run(NullConfig _)
        {
            CleanUpTable(CleanUpResources, BatchSize, "RemoveDeletedResources");
            CleanUpTable(CleanUpActivityLog, BatchSize, "RemoveOldActivityLogs");
            CleanUpTable(CleanUpApplicationLog, BatchSize, "RemoveOldApplicationLogs");
            CleanUpTable(CleanUpTaskLog, BatchSize, "RemoveOldTaskLogs");
            CleanUpTable(CleanLicenseReport, BatchSize, "RemoveOldLicenseReports");
            CleanUpTable(CleanUpTechnicalProcessLog, BatchSize, "RemoveOldTechnicalProcessLogs");
            CleanUpTable(CleanUpSimpleProcessLog, BatchSize, "RemoveOldSimpleProcessLogs");
            CleanUpTable(CleanLongRunningQueries, BatchSize, "RemoveOldLongRunningQueries");

            return Task.CompletedTask;
        }

        int CleanUpResources(int batchSize)
        {
            return persistence.RemoveDeletedResources(batchSize);
        }

        /// <summary>
        /// A non-positive age disables this cleanup. It returns 0, so CleanUpTable stops at once
        /// and logs zero deletions.
        /// </summary>
        int CleanUpActivityLog(int batchSize)
        {
            if ((int) activityLogAgeDays <= 0)
                return 0;
            return activityLogRepository.DeleteOlderThan((int) activityLogAgeDays, batchSize);
        }

        int CleanUpApplicationLog(int batchSize)
        {
            if ((int) applicationLogAgeDays <= 0)
                return 0;
            return applicationLogRepository.DeleteOlderThan((int) applicationLogAgeDays, batchSize);
        }

        int CleanUpTaskLog(int batchSize)
        {
            if ((int) taskLogAgeDays <= 0)
                return 0;
            return messageRepository.DeleteOlderThan((int) taskLogAgeDays, batchSize);
        }

        int CleanUpTechnicalProcessLog(int batchSize)
        {
            if ((int) technicalProcessLogAgeDays <= 0)
                return 0;
            return technicalProcessLogRepository.DeleteOlderThan((int) technicalProcessLogAgeDays, batchSize);
        }

        /// <summary>
        /// Takes its age limit from the task-log setting, the same one CleanUpTaskLog uses.
        /// </summary>
        int CleanUpSimpleProcessLog(int batchSize)
        {
            if ((int)taskLogAgeDays <= 0)
                return 0;
            return simpleProgressLogRepository.DeleteOlderThan((int) taskLogAgeDays, batchSize);
        }

        int CleanLicenseReport(int batchSize)
        {
            if ((int) licenseReportAgeDays <= 0)
                return 0;

            return licenseReportRepository.DeleteOlderThan((int) licenseReportAgeDays, batchSize);
        }

        int CleanLongRunningQueries(int batchSize)
        {
            if ((int) longRunningQueryAgeDays <= 0)
                return 0;
            return longRunningCubeQueryRepository.DeleteOlderThan((int) longRunningQueryAgeDays, batchSize);
        }

        /// <summary>
        /// Repeats cleanup while a batch removes at least batchSize rows, because a full batch may
        /// mean more rows are waiting. With batchSize 20 and returns of 20, 20 and 7, the loop adds
        /// up 40, exits on the 7, and the final log records 47. An interim record is written each
        /// time more than 60 seconds have passed since the last one, and the counter and start time
        /// are then reset. A final record is always written, even when nothing was deleted.
        /// </summary>
        void CleanUpTable(Func<int, int> cleanup, int batchSize, string taskName)
        {
            var startTime = DateTime.Now;
            var deletedSinceLastLog = 0;
            int lastRunCount;
            // lastRunCount keeps the count from the short batch that ended the loop. The final log
            // adds it, because the loop body never counted it.
            while((lastRunCount = cleanup(batchSize)) >= batchSize)
            {
                deletedSinceLastLog += lastRunCount;
                var elapsed = DateTime.Now - startTime;
                if(elapsed > TimeSpan.FromSeconds(60))
                {
                    Log(deletedSinceLastLog, batchSize, elapsed, taskName);
                    startTime = DateTime.Now;
                    deletedSinceLastLog = 0;
                }
            }

            Log(deletedSinceLastLog + lastRunCount, batchSize, DateTime.Now - startTime, taskName);
        }

        /// <summary>
        /// Stores the deletion count and batch size as details. The start time is worked back from
        /// now minus elapsed, so StartTime plus Duration matches EndTime.
        /// </summary>
        void Log(int deletedSinceLastLog, int batchSize, TimeSpan elapsed, string taskName)
        {
            object details = new { TimesDeleted = deletedSinceLastLog, BatchSize = batchSize};
            var endTime = DateTimeOffset.Now;

            activityLogRepository.Add(new TimedActivityRecord
            {
                Task = taskName,
                Details = logDetailsBuilder.Build(details),
                StartTime = endTime.Subtract(elapsed),
                EndTime = endTime,
                Duration = elapsed.TotalMilliseconds,
                WebServerName = Environment.MachineName
            });
        }

        /// <summary>
        /// Each DeleteOlderThan and RemoveDeletedResources call is asked for at most 20 rows per
        /// batch.
        /// </summary>
        internal const int BatchSize = 20;
    }
}
