/*
 * Supplies task progress for display in two forms: per-attempt progress trees from the repository,
 * and one combined text log. The text log puts attempts that are still live in the running-tasks
 * store ahead of persisted records. Each group is ordered newest attempt first, and the parts are
 * joined with Environment.NewLine. Live and stored snapshots both take the same path: a
 * FullJobProgressViewModel becomes a PrintableTree through the tree factory and is then rendered
 * to text. A stored snapshot that fails to deserialize is logged as a warning, and the text saved
 * with its record is used instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.UI.Models;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Models.BackgroundTasks;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(ISimpleTaskLogProvider) })]
    public class SimpleProgressLogProvider : ISimpleTaskLogProvider
    {
        private IRunningProcessTasksStore _runningProcessTasksStore;
        private ISimpleLogRenderer _simpleLogRenderer;
        private IJobProgressViewModelFactory _jobProgressViewModelFactory;
        private ISimpleProgressLogRepository _simpleProgressLogRepository;
        private IJobProgressPrintableTreeFactory _jobProgressPrintableTreeFactory;
        private ILogger _logger;

        public SimpleProgressLogProvider(
            IRunningProcessTasksStore runningProcessTasksStore, 
            ISimpleLogRenderer simpleLogRenderer,
            IJobProgressViewModelFactory jobProgressViewModelFactory,
            ISimpleProgressLogRepository simpleProgressLogRepository,
            IJobProgressPrintableTreeFactory jobProgressPrintableTreeFactory,
            ILogger logger)
        {
            _runningProcessTasksStore = runningProcessTasksStore;
            _simpleLogRenderer = simpleLogRenderer;
            _jobProgressViewModelFactory = jobProgressViewModelFactory;
            _simpleProgressLogRepository = simpleProgressLogRepository;
            _jobProgressPrintableTreeFactory = jobProgressPrintableTreeFactory;
            _logger = logger;
        }

        public IEnumerable<TaskAttempt> GetProgressTreeForTask(ITask task)
        {
            // A record whose snapshot cannot be deserialized still yields a TaskAttempt, with a
            // null tree. Records keep the order the repository returns.
            return _simpleProgressLogRepository.ForTask(task.Id).Records
                .Select(record => new TaskAttempt(record.Attempt, DeserializeSafe(record)));
        }

        public string GetLogForTask(ITask task)
        {
            // Live parts come first, then persisted ones. For example, live attempt 3 with stored
            // attempts 2 and 1 gives the text for 3, then 2, then 1.
            var result = this.TryFetchLiveProgressLog(task.Id).Concat(TryFetchLogFromPersistence(task.Id)).Join(Environment.NewLine);
            return result;
        }

        private IEnumerable<string> TryFetchLiveProgressLog(Guid taskId)
        {
            // The store returns an empty sequence for an unknown task id, so a task with no live
            // registration adds no lines here.
            return _runningProcessTasksStore.GetProgress(taskId)
                .OrderByDescending(x => x.ExtraInfo.Attempts)
                .Select(t => RenderTree(_jobProgressViewModelFactory.CreateFullJobProgressViewModel(t.CreateViewModel(), t.ExtraInfo), t.ExtraInfo.Attempts));
        }

        private IEnumerable<string> TryFetchLogFromPersistence(Guid taskId)
        {
            // When deserialization fails, RenderTree returns null and the `??` falls back to the
            // text saved with the record.
            return _simpleProgressLogRepository.ForTask(taskId).Records
                .OrderByDescending(r => r.Attempt)
                .Select(record => RenderTree(DeserializeSafe(record), record.Attempt) ?? record.GeneratedLogMessage);
        }


        // Catches any exception, logs the task id and attempt, and returns null so each caller
        // picks its own fallback.
        private FullJobProgressViewModel DeserializeSafe(SimpleRecord record)
        {
            try
            {
                return SimpleProgressLogSerializer.DeserializeFullSnapshot(record);
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, "Failed to deserialize simple log for TaskId: {TaskId} Attempt: {Attempt}", record.TaskId, record.Attempt);
                return null;
            }
        }

        private string RenderTree(FullJobProgressViewModel fullJobProgressViewModel, int attempt)
        {
            // This null guard lets failed deserializations flow through to the caller's fallback
            // instead of reaching the tree factory.
            if (fullJobProgressViewModel == null) return null;
            
            var printableTree = _jobProgressPrintableTreeFactory.CreatePrintableTree(fullJobProgressViewModel, attempt);
            var logMessageContent = _simpleLogRenderer.RenderProcessTree(printableTree, _logger);
            return logMessageContent;
        }
    }
}
