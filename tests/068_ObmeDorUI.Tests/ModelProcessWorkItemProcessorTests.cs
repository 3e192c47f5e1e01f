/*
 * Runs ModelProcessWorkItemProcessor with a mocked job and a real running-tasks store. The
 * lifetime scope hands out the job, and the messenger factory routes status messages to a handler
 * that applies them to the task. The job's callback records what the store and the task look like
 * while it runs. Afterwards the test checks the final status, that the store was emptied, the
 * attempt count, the saved log and the e-mail notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Moq;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UI.Processing;
using Pelvazo.DependencyInjection;
using Pelvazo.Time;
using Pelvazo.Time.Formatting.TimeFormatter;
using Serilog.Core;
using Xunit;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Tests
{
    public class ModelProcessWorkItemProcessorTests
    {
        // A queued model process work item: its task runs the upgrade-and-process job (shown live in the running-tasks
        // store), then ends Succeeded through the task's status messages, its log is saved and the e-mail worker is told.
        [Fact]
        public async Task A_queued_work_item_runs_the_process_job_and_its_task_ends_succeeded()
        {
            var item = new ModelProcessWorkItem { ModelId = Guid.NewGuid() };
            // The task is built with the item's TaskId and ModelId, so status messages, progress
            // and the log all refer to the same task.
            var task = new ModelProcessTask(item.TaskId, item.ModelId, "Sales", DateTime.UtcNow, TriggerInfo.Unknown, "", null);
            var store = new RunningProcessTasksStore();
            var seenRunning = new List<int>();
            var job = new Mock<IUpgradeAndProcessModelResourceJob>();
            // The Returns lambda runs during the job. It records the number of progress entries
            // for the task, expected to be 1, and then the task status as an int, expected to be
            // Running.
            job.Setup(j => j.RunAsync(It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()))
               .Returns(() => { seenRunning.Add(store.GetProgress(item.TaskId).Count()); seenRunning.Add((int)task.Status); return Task.CompletedTask; });
            job.Setup(j => j.Result).Returns(JobResult.Success);
            job.Setup(j => j.FailureReasons).Returns(Enumerable.Empty<ITaskFailureContext>());
            var recorder = new Mock<ISimpleProgressLogRecorder>();
            var email = new Mock<IModelProcessEmailWorker>();

            // The time evaluator answers "not exceeding" for the Unknown trigger. The e-mail
            // manager is a Strict mock, so any call to it would throw.
            var processor = new ModelProcessWorkItemProcessor(
                Mock.Of<ILifetimeScope>(s => s.Resolve<IUpgradeAndProcessModelResourceJob>() == job.Object),
                new MessengerFactory(new[] { new StatusApplier(task) }),
                Mock.Of<IModelProcessingLoggerFactory>(f => f.ForProcessing(It.IsAny<IMessenger>(), item.TaskId, item.ModelId) == Logger.None),
                store, recorder.Object, email.Object, Mock.Of<ITimeFormatter>(), Mock.Of<IProcessModelResourceJobViewModelProvider>(),
                Mock.Of<IProcessingTimeLimitEvaluator>(e => e.EvaluateProcessingTime(TriggerType.Unknown) == new NotExceedingProcessingTimeEvaluation()),
                Mock.Of<ObmeDor.UI.DataLimits.ProcessingTimeLimits.IProcessingTimeEmailManager>(MockBehavior.Strict),
                Mock.Of<IClock>(c => c.UtcNow == new DateTime(2026, 5, 1)));
            // Process is called once.
            await processor.Process(item, CancellationToken.None);

            Assert.Equal(new[] { 1, (int)TaskStatus.Running }, seenRunning);
            Assert.Equal(TaskStatus.Succeeded, task.Status);
            // Once processing finishes, the store holds no progress for the task.
            Assert.Empty(store.GetProgress(item.TaskId));
            // A single Process call raises Attempts to 1.
            Assert.Equal(1, item.Attempts);
            // The final log must be saved for a ResourceProcessingTask whose ExtraInfo.TaskId
            // equals the item's TaskId value, together with 1 and the null logger.
            recorder.Verify(r => r.SaveFinalProcessLog(It.Is<ResourceProcessingTask>(t => t.ExtraInfo.TaskId == item.TaskId.Value), 1, Logger.None));
            email.Verify(e => e.SendProcessNotification(item, TaskStatus.Succeeded));
        }

        /// <summary>
        /// Applies only messages that implement IStatusMessage&lt;ModelProcessTask&gt;, stamped
        /// with the record's timestamp. The null-conditional call skips every other message.
        /// </summary>
        class StatusApplier(ModelProcessTask task) : IMessageHandler
        {
            public void Handle(TaskId taskId, MessageRecord messageRecord) =>
                (messageRecord.Message as IStatusMessage<ModelProcessTask>)?.UpdateStatus(task, messageRecord.Timestamp);
        }
    }
}
