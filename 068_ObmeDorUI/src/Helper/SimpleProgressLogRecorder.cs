/*
 * Saves the final state of one processing-task attempt as a single record. It builds a
 * FullJobProgressViewModel from the task's view model and extra info. It then stores both a JSON
 * snapshot and the rendered text of the same tree, with the current time. Keeping both lets
 * SimpleProgressLogProvider rebuild the tree later or show the stored text when the snapshot can't
 * be read back.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(ISimpleProgressLogRecorder) })]
    public class SimpleProgressLogRecorder : ISimpleProgressLogRecorder
    {
        private IJobProgressPrintableTreeFactory _jobProgressPrintableTreeFactory;
        private ISimpleLogRenderer _simpleLogRenderer;
        private ISimpleProgressLogRepository _logRepository;
        private IJobProgressViewModelFactory _jobProgressViewModelFactory;

        public SimpleProgressLogRecorder(
            IJobProgressPrintableTreeFactory jobProgressPrintableTreeFactory, 
            ISimpleLogRenderer simpleLogRenderer,
            ISimpleProgressLogRepository simpleProgressLogRepository,
            IJobProgressViewModelFactory jobProgressViewModelFactory)
        {
            _jobProgressPrintableTreeFactory = jobProgressPrintableTreeFactory;
            _simpleLogRenderer = simpleLogRenderer;
            _logRepository = simpleProgressLogRepository;
            _jobProgressViewModelFactory = jobProgressViewModelFactory;
        }


        // The task id comes from the task's ExtraInfo, but the attempt number is the
        // caller-supplied attempts. That value becomes both the record's attempt and the "Attempt"
        // line of the rendered tree.
        public void SaveFinalProcessLog(ResourceProcessingTask progressTask, int attempts, ILogger logger)
        {
            var fullJobProgressViewModel = _jobProgressViewModelFactory.CreateFullJobProgressViewModel(progressTask.CreateViewModel(), progressTask.ExtraInfo);
            SaveFullProgressToPersistence(progressTask.ExtraInfo.TaskId, attempts, fullJobProgressViewModel, logger);
        }

        #region save full job progress view model
        private void SaveFullProgressToPersistence(System.Guid taskId, int attempts, Models.FullJobProgressViewModel finalJobProgress, ILogger logger)
        {
            // The snapshot and the rendered text come from the same view model, so the saved text
            // matches what re-rendering the snapshot would give.
            var serializedFinalViewModel = SimpleProgressLogSerializer.SerializeFullSnapshot(finalJobProgress);
            var finalPrintableTree = _jobProgressPrintableTreeFactory.CreatePrintableTree(finalJobProgress, attempts);
            var finalFormattedMessage = _simpleLogRenderer.RenderProcessTree(finalPrintableTree, logger);
            // DateTimeOffset.Now stamps local time with its UTC offset.
            var simpleRecord = new SimpleRecord(taskId, attempts, System.DateTimeOffset.Now, serializedFinalViewModel, finalFormattedMessage);
            _logRepository.Add(simpleRecord);
        }

        #endregion
    }
}
