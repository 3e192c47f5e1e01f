/*
 * Describes a job run that starts with a logger and cancellation token, exposes its Task, builds a
 * root view model tree, and carries optional extra info.
 */
using ObmeDor.UICore.JobViewModels;
using Serilog;

namespace ObmeDor.UICore;

public interface IJobProgressTask<out TExtraInfo> where TExtraInfo : class
{
    public string DispatchId { get; }
    
    IJobViewModelTreeRootNode CreateViewModel();
    Task Task { get; }
    Task<StatefulTaskResult> Run(ILogger logger, CancellationToken cancellationToken);
    TExtraInfo? ExtraInfo { get; }
}
