/*
 * Builds a Serilog logger for one model-processing run. The logger fans each event out to two
 * sinks: one sends rendered text to the task's messenger, the other stores technical log records
 * tagged with the task and model ids. Every call creates new sink instances bound to the given
 * messenger, task id and model id. Loggers for different runs therefore never share sink state.
 */
using Autofac.AttributeExtensions;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence.Sql;

namespace ObmeDor.UI.Processing;

[InstancePerDependency(As = new[] { typeof(IModelProcessingLoggerFactory) })]
public class ModelProcessingLoggerFactory : IModelProcessingLoggerFactory
{
    private readonly ILoggerControl loggerControl;
    private readonly ITaskLogEventRenderer logEventRenderer;
    private readonly ITechnicalProcessLogRepository technicalProcessLogRepository;
    private readonly TechnicalProcessLogEventRenderer technicalProcessLogEventRenderer;

    public ModelProcessingLoggerFactory(
        ILoggerControl loggerControl,
        ITaskLogEventRenderer logEventRenderer,
        ITechnicalProcessLogRepository technicalProcessLogRepository,
        TechnicalProcessLogEventRenderer technicalProcessLogEventRenderer
    )
    {
        this.loggerControl = loggerControl;
        this.logEventRenderer = logEventRenderer;
        this.technicalProcessLogRepository = technicalProcessLogRepository;
        this.technicalProcessLogEventRenderer = technicalProcessLogEventRenderer;
    }

    public ILogger ForProcessing(IMessenger messenger, TaskId taskId, Guid modelId)
    {
        // The logger's minimum level is Verbose, but both sinks are restricted to Debug. Verbose
        // events pass the logger yet reach neither sink; Debug and higher reach both.
        return loggerControl.ConfigureDelegatingLogger()
            .WriteTo
            .Sink(
                new MessagingSink(messenger, logEventRenderer),
                LogEventLevel.Debug
            )
            .WriteTo.Sink(
                new TechnicalProcessLogSink(technicalProcessLogRepository, technicalProcessLogEventRenderer, taskId,
                    modelId),
                LogEventLevel.Debug
            )
            .MinimumLevel.Verbose()
            .CreateLogger();
    }
}
