/*
 * Reports model process-run details to an API service in two ways: one model when a background
 * task posts a status message, or every model on a repeating schedule. Both paths first check
 * CanReport, get ProcessRunInfo data from the builder, serialize it to JSON, log that JSON at
 * debug level and send it with the tenant alias. A single instance is registered as both the
 * repeated task and the bus listener.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Settings.New;
using Pelvazo.JsonSerialization;
using ObmeDor.UI.Processing;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.Controllers;

[SingleInstance(As = new[] { typeof(IRepeatedTask), typeof(IBusEventListener<IBackgroundTaskMessageEvent>) })]
public class ProcessRunInfoReporter :
    IBusEventListener<IBackgroundTaskMessageEvent>,
    IRepeatedTask
{
    private readonly IIsInCloudSetting isInCloud;
    private readonly IProcessRunInfoBuilder processRunInfoBuilder;
    private readonly TenantAlias tenantAlias;
    private readonly IBackgroundTaskRepository taskRepository;
    private readonly ProcessRunInfoReportInterval reportInterval;
    private readonly IApiServiceClient apiServiceClient;
    private readonly WebFarmEnabled webFarmEnabled;
    private readonly IServerNameChecker serverNameChecker;
    private readonly MasterNode masterNode;
    private readonly ILogger logger;

    public ProcessRunInfoReporter(
        IIsInCloudSetting isInCloud,
        IProcessRunInfoBuilder processRunInfoBuilder,
        TenantAlias tenantAlias,
        IBackgroundTaskRepository taskRepository,
        ProcessRunInfoReportInterval reportInterval,
        IApiServiceClient apiServiceClient,
        WebFarmEnabled webFarmEnabled,
        IServerNameChecker serverNameChecker,
        MasterNode masterNode,
        ILogger logger)
    {
        this.isInCloud = isInCloud;
        this.processRunInfoBuilder = processRunInfoBuilder;
        this.tenantAlias = tenantAlias;
        this.taskRepository = taskRepository;
        this.reportInterval = reportInterval;
        this.apiServiceClient = apiServiceClient;
        this.webFarmEnabled = webFarmEnabled;
        this.serverNameChecker = serverNameChecker;
        this.masterNode = masterNode;
        this.logger = logger;
    }

    // Reporting needs all of these: running in the cloud, the switch turned on and a non-empty
    // tenant alias. When the web farm is enabled, this machine must also match the master node
    // name, so other farm servers stay silent.
    private bool CanReport =>
        isInCloud.Value &&
        ModellerSwitch.RegularProcessRunInfoReport.Enabled &&
        ((string?)tenantAlias).IsNotEmpty() &&
        (!webFarmEnabled.Value || serverNameChecker.MatchesThisMachine((string?)masterNode));

    public void Handle(IBackgroundTaskMessageEvent busEvent)
    {
        if (!CanReport)
        {
            return;
        }

        // Only status messages cause a report; all other background-task messages are ignored.
        if (busEvent.ToMessageRecord().Message is not IStatusMessage)
        {
            return;
        }

        var task = taskRepository[busEvent.TaskId];
        if (task == null)
        {
            // A missing task is logged and skipped, not thrown, so the bus handler keeps running.
            logger.Warning("Could not find task {TaskId} to report model info", busEvent.TaskId);
            return;
        }

        // Tasks that are not model process runs have nothing to report.
        if (task is not ModelProcessTask processTask)
        {
            return;
        }

        // Handle returns void, so it blocks on the builder's result; CancellationToken.None means
        // a one-model report is never cancelled.
        var modelInfo = processRunInfoBuilder.CreateProcessRunInfo(processTask.SourceId, CancellationToken.None)
            .ConfigureAwait(false)
            .GetAwaiter()
            .GetResult();
        ReportSingleRunInfo(modelInfo, CancellationToken.None);
    }

    public Task Run(CancellationToken cancellationToken)
    {
        if (!CanReport)
        {
            return Task.CompletedTask;
        }

        // Continues the builder's task with a single bulk report of the whole list, and passes the
        // run's token through to both steps.
        return processRunInfoBuilder.CreateAllProcessRunInfos(cancellationToken)
            .Select(i => ReportAllRunInfos(i, cancellationToken));
    }

    // Period between scheduled Run calls, taken from the configured report interval.
    public TimeSpan Interval => reportInterval.Value;

    private void ReportSingleRunInfo(ProcessRunInfo modelInfo, CancellationToken cancellationToken)
    {
        var reportContent = modelInfo.PelvazoToCleanJson();
        logger.ForContext("ReportContent", reportContent)
            .Debug("Reporting process run info for model {ModelName} on instance {Tenant}", modelInfo.ModelName, tenantAlias);
        apiServiceClient.ReportSingleRunInfo((string?)tenantAlias, reportContent, cancellationToken);
    }

    private Task ReportAllRunInfos(IReadOnlyList<ProcessRunInfo> models, CancellationToken cancellationToken)
    {
        var reportContent = models.PelvazoToCleanJson();
        logger.ForContext("ReportContent", reportContent)
            .Debug("Reporting process run info for {ModelCount} models on instance {Tenant}", models.Count, tenantAlias);
        return apiServiceClient.ReportAllRunInfos((string?)tenantAlias, reportContent, cancellationToken);
    }
}
