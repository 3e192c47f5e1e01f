/*
 * Creates a Serilog logger for processing, bound to a messenger, a task id and a model id.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Serilog;

namespace ObmeDor.UI.Processing;

public interface IModelProcessingLoggerFactory
{
    ILogger ForProcessing(IMessenger messenger, TaskId taskId, Guid modelId);
}
