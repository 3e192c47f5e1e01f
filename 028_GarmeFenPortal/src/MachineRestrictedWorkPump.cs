/*
 * Repeated task, run every second, that limits a draining work pump to the machines allowed to
 * process background tasks. Without a web farm, every machine runs the pump. With a web farm, only
 * machines matching a configured background task server name run it. If no server names are
 * configured, all machines run it. Machines that are not allowed return an already completed task.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Threading;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal;

[SingleInstance(As = [typeof(IRepeatedTask)])]
internal class MachineRestrictedWorkPump : IRepeatedTask
{
    private readonly IDrainingWorkPump _innerPump;
    private readonly WebFarmEnabled _webFarmEnabled;
    private readonly BackgroundTaskServers _backgroundTaskServers;
    private readonly IServerNameChecker _serverNameChecker;

    public MachineRestrictedWorkPump(IDrainingWorkPump innerPump, WebFarmEnabled webFarmEnabled, BackgroundTaskServers backgroundTaskServers, IServerNameChecker serverNameChecker)
    {
        _innerPump = innerPump;
        _webFarmEnabled = webFarmEnabled;
        _backgroundTaskServers = backgroundTaskServers;
        _serverNameChecker = serverNameChecker;
    }

    public Task Run(CancellationToken cancellationToken)
    {
        return ThisMachineProcessesBackgroundTasks
                       ? _innerPump.Run(cancellationToken)
                       : Task.CompletedTask;
    }

    public TimeSpan Interval => TimeSpan.FromSeconds(1);

    private bool ThisMachineProcessesBackgroundTasks
        => !_webFarmEnabled.Value || ThisMachineIsBackgroundTaskServer();

    /// <summary>
    /// Names are trimmed and blank entries are filtered out before matching. For example, [" web01
    /// ", ""] is checked as ["web01"]. If every entry is blank, DefaultIfEmpty(true) makes the
    /// result true, so an empty list allows this machine.
    /// </summary>
    private bool ThisMachineIsBackgroundTaskServer()
        => _backgroundTaskServers.Value
                                 .Select(m => m.Trim())
                                 .NotNullOrEmpty()
                                 .Select(_serverNameChecker.MatchesThisMachine)
                                 .DefaultIfEmpty(true)
                                 .Any(match => match);
}
