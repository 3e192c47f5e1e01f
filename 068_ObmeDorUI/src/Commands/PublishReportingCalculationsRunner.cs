/*
 * Runs the publishing of reporting calculations as a background action and reports its progress.
 * Run picks a job from one of two factories according to the cube's storage engine and wraps it in
 * a progress task that builds a job view model. It then runs the job alongside a messenger that
 * sends that task's state changes until it finishes. The returned task completes when both have
 * completed.
 */
using ObmeDor.UICore.JobViewModels;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelServers.DeployToCube;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using Pelvazo.Threading;
using Pelvazo.Time.Formatting.TimeFormatter;
using ILogger = Serilog.ILogger;
using Log = Serilog.Log;

namespace ObmeDor.UI.Commands;

public class PublishReportingCalculationsRunner : IBackgroundAction<string>
{
    private readonly ISyncReportingCalculationsJobFactory _syncReportingCalculationsJobFactory;
    private readonly ITabularSyncReportingCalculationsJobFactory _tabularSyncReportingCalculationsJobFactory;
    private readonly ICubeServerProvider _cubeServerProvider;
    private readonly IJobStateMessenger _jobStateMessenger;
    private readonly ITimeFormatter _timeFormatter;

    public PublishReportingCalculationsRunner(ISyncReportingCalculationsJobFactory syncReportingCalculationsJobFactory, ITabularSyncReportingCalculationsJobFactory tabularSyncReportingCalculationsJobFactory, ICubeServerProvider cubeServerProvider, IJobStateMessenger jobStateMessenger, ITimeFormatter timeFormatter)
    {
        _syncReportingCalculationsJobFactory = syncReportingCalculationsJobFactory;
        _tabularSyncReportingCalculationsJobFactory = tabularSyncReportingCalculationsJobFactory;
        _cubeServerProvider = cubeServerProvider;
        _jobStateMessenger = jobStateMessenger;
        _timeFormatter = timeFormatter;
    }

    public Task Run(string dispatchId)
    {
        // A Tabular storage engine takes its job from the tabular factory, and any other engine
        // uses the plain factory. Both jobs are held as ISyncReportingCalculationsJob.
        var statusTask = new PublishReportingCalculationsProgressTask(_cubeServerProvider.Cube.StorageEngine == StorageEngine.Tabular ? _tabularSyncReportingCalculationsJobFactory.Create() : _syncReportingCalculationsJobFactory.Create(), _timeFormatter, dispatchId);
        // The messenger call starts before statusTask.Run, and WhenAll joins both, so messages
        // flow while the job runs. The job logs to Serilog's global Log.Logger and cannot be
        // cancelled.
        return Task.WhenAll(_jobStateMessenger.MessageChangesUntilFinished<object>(statusTask), statusTask.Run(Log.Logger, CancellationToken.None));
    }
}

/// <summary>
/// Links the job to the dispatch id and supplies the root node of its job view model tree, built
/// with the time formatter.
/// </summary>
class PublishReportingCalculationsProgressTask : JobProgressTask<ISyncReportingCalculationsJob>
{
    private readonly ITimeFormatter _timeFormatter;

    public PublishReportingCalculationsProgressTask(ISyncReportingCalculationsJob job, ITimeFormatter timeFormatter, string dispatchId) : base(job)
    {
        _timeFormatter = timeFormatter;
        DispatchId = dispatchId;
    }

    public override string DispatchId { get; }
    public override IJobViewModelTreeRootNode CreateViewModel()
    {
        return new DeployReportingCalculationsRootJobViewModel(Job, _timeFormatter);
    }
}
