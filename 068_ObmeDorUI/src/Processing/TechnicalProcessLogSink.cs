/*
 * Serilog sink that stores every log event as a technical process record for one task and model.
 * It is active only while the technical-process-logs switch is on.
 */
using Serilog.Core;
using Serilog.Events;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Persistence.Sql;

namespace ObmeDor.UI.Processing;

internal class TechnicalProcessLogSink : ILogEventSink
{
    private readonly ITechnicalProcessLogRepository messageRepository;
    private readonly TechnicalProcessLogEventRenderer technicalProcessLogEventRenderer;
    private readonly TaskId taskId;
    private readonly Guid modelId;

    public TechnicalProcessLogSink(
        ITechnicalProcessLogRepository messageRepository,
        TechnicalProcessLogEventRenderer technicalProcessLogEventRenderer,
        TaskId taskId,
        Guid modelId
    )
    {
        this.messageRepository = messageRepository;
        this.technicalProcessLogEventRenderer = technicalProcessLogEventRenderer;
        this.taskId = taskId;
        this.modelId = modelId;
    }

    public void Emit(LogEvent logEvent)
    {
        // The switch is read on every event, so turning it on or off takes effect for a logger
        // that already exists.
        if (!ModellerSwitch.TechnicalProcessLogs.Enabled)
            return;

        // Each record gets a new message id and a local-time timestamp with offset. The task and
        // model ids are the ones fixed when the sink was created.
        var message = new TechnicalProcessRecord(
            technicalProcessId: MessageId.New(),
            taskId: taskId,
            dateTimeCreated: DateTimeOffset.Now,
            logMessage: technicalProcessLogEventRenderer.Render(logEvent, null),
            modelId: modelId
        );

        // Each event is written through the repository one at a time, with no batching in this
        // sink.
        messageRepository.Add(message);
    }
}
