using System.Threading;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.UI.DataLimits.ProcessingTimeLimits;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore;
using Pelvazo.DependencyInjection;
using Pelvazo.Time;
using Pelvazo.Time.Formatting.TimeFormatter;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Processing;

/// <summary>
/// Runs a queued model process work item in the scope its <see cref="ModelProcessWorkItemModule"/> set up: the task
/// is marked running; unless the licensed monthly processing time blocks it (then it fails for that reason), the
/// upgrade-and-process job runs under the processing logger while the running-tasks store
/// shows its progress, its final log is saved, the task gets its end status (with the job's failure reasons) and the
/// process notification e-mail goes out.
/// </summary>
public class ModelProcessWorkItemProcessor(
    ILifetimeScope scope,
    IMessengerFactory messengerFactory,
    IModelProcessingLoggerFactory loggerFactory,
    IRunningProcessTasksStore runningProcessTasksStore,
    ISimpleProgressLogRecorder progressLogRecorder,
    IModelProcessEmailWorker emailWorker,
    ITimeFormatter timeFormatter,
    IProcessModelResourceJobViewModelProvider processVmProvider,
    IProcessingTimeLimitEvaluator processingTimeLimitEvaluator,
    IProcessingTimeEmailManager processingTimeEmailManager,
    IClock clock) : IModelProcessWorkItemProcessor
{
    public async Task Process(ModelProcessWorkItem item, CancellationToken cancellationToken)
    {
        item.Attempts++;
        item.FirstRunTime ??= clock.UtcNow;

        var messenger = messengerFactory.ForTask(item.TaskId);
        messenger.Send(new SetStatusMessage(TaskStatus.Running));
        var logger = loggerFactory.ForProcessing(messenger, item.TaskId, item.ModelId);

        var status = TaskStatus.Failed;
        IEnumerable<ITaskFailureContext> failureReasons = [];
        try
        {
            // The licence's processing-time limit for this trigger: a warning is mailed and the run goes on; a block is
            // mailed and the task fails without running.
            var blocked = processingTimeLimitEvaluator.EvaluateProcessingTime(item.TriggerInfo.Type).Match(
                unrestricted => false,
                notExceeding => false,
                warning => { processingTimeEmailManager.SendWarningEmail(warning); return false; },
                blockedEvaluation => { processingTimeEmailManager.SendBlockedEmail(blockedEvaluation); return true; });
            if (blocked)
            {
                failureReasons = [new ProcessingTimeLimitExceededFailureContext()];
                return;
            }

            var job = scope.Resolve<IUpgradeAndProcessModelResourceJob>();
            var progressTask = new ModelProcessProgressTask(job, (ModelProcessWorkItemLogInfo)item.LogInfo, timeFormatter, processVmProvider);
            using (runningProcessTasksStore.RegisterProgressTask(progressTask))
            {
                var result = await progressTask.Run(logger, cancellationToken).ConfigureAwait(false);
                status = result switch
                {
                    StatefulTaskResult.Success => TaskStatus.Succeeded,
                    StatefulTaskResult.Canceled => TaskStatus.Cancelled,
                    _ => TaskStatus.Failed
                };
                failureReasons = job.FailureReasons.ToList();
                progressLogRecorder.SaveFinalProcessLog(progressTask, item.Attempts, logger);
            }
        }
        finally
        {
            messenger.Send(new SetStatusMessage(status, failureReasons));
            emailWorker.SendProcessNotification(item, status);
        }
    }
}
