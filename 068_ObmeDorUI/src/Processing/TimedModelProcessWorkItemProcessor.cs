/*
 * Wraps the model process work item processor to record, before each item is handled, how long its
 * task waited in the queue. The wait is sent as a telemetry event. Failures in building or sending
 * that event are logged and swallowed, so they never stop the item from being processed.
 */
namespace ObmeDor.UI.Processing
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Serilog;
    using GarmeFen.Core.BackgroundTasks;
    using GarmeFen.Core.BackgroundTasks.Queue;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Telemetry;
    using Pelvazo.Time;
    using Pelvazo.Time.Formatting;

    class TimedModelProcessWorkItemProcessor : IWorkItemProcessor<ModelProcessWorkItem>
    {
        IModelProcessWorkItemProcessor _modelProcessor;
        IBackgroundTaskRepository _backgroundTaskRepository;
        IApplicationInsightsTelemetryClient _telemetryClient;
        IInsecureResourceService _insecureResourceService;
        IClock _clock;
        ILogger _log;

        public TimedModelProcessWorkItemProcessor(IModelProcessWorkItemProcessor modelProcessor,
            IBackgroundTaskRepository backgroundTaskRepository,
            IApplicationInsightsTelemetryClient telemetryClient,
            IInsecureResourceService insecureResourceService,
            IClock clock,
            ILogger log)
        {
            _modelProcessor = modelProcessor;
            _backgroundTaskRepository = backgroundTaskRepository;
            _telemetryClient = telemetryClient;
            _insecureResourceService = insecureResourceService;
            _clock = clock;
            _log = log;
        }

        public async Task Process(ModelProcessWorkItem item, CancellationToken cancellationToken)
        {
            // The type pattern is false for a null entry or any other task type. In that case no
            // telemetry is sent, but the item is still processed.
            if (_backgroundTaskRepository[item.TaskId] is ModelProcessTask task)
            {
                LogTimeQueued(task, item);
            }

            await _modelProcessor.Process(item, cancellationToken);
        }

        private void LogTimeQueued(ModelProcessTask task, ModelProcessWorkItem item)
        {
            try
            {
                var timeQueued = TimeQueued(task);

                // This extra resource lookup is inside the try. If it fails, only the telemetry
                // event is lost.
                var resourceProperties = _insecureResourceService.GetResourceProperties(item.ModelId);

                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    { "ResourceId", item.ModelId.ToString() },
                    { "ResourceName", resourceProperties.Name.DefaultCultureValue },
                    { "ResourceTypeName", resourceProperties.ResourceType },
                    { "LastUpdated", resourceProperties.Modified.ToUniversalTime().ToIso8601() },
                };

                Dictionary<string, double> metrics = new Dictionary<string, double>
                {
                    { "duration", timeQueued.TotalSeconds }
                };

                _telemetryClient.TrackEvent("Process Model/Queued", properties, metrics);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Failed to TrackEvent \"Process Model/Queued\"");
            }
        }

        /// <summary>
        /// The wait is measured from the injected clock, not DateTime, so a test clock can control
        /// it. If the clock is behind QueuedTime the result is negative.
        /// </summary>
        TimeSpan TimeQueued(ITask task) => _clock.UtcNow - task.QueuedTime;
    }
}
