using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Processing;

/// <summary>
/// A queued model process run (upgrade, then process) as the progress task the running-tasks store and the
/// process log show: its tree is the upgrade-and-process view model, keyed by the work item's log info.
/// </summary>
public class ModelProcessProgressTask(IUpgradeAndProcessModelResourceJob job, ModelProcessWorkItemLogInfo logInfo, ITimeFormatter timeFormatter,
    IProcessModelResourceJobViewModelProvider processVmProvider) : ResourceProcessingTask(job)
{
    public override string DispatchId => logInfo.TaskId.ToString();

    public override ModelProcessWorkItemLogInfo ExtraInfo => logInfo;

    public override IJobViewModelTreeRootNode CreateViewModel() => new UpdateAndProcessModelResourceJobViewModel(job, timeFormatter, processVmProvider);
}
