/*
 * A job tree node with no children, messages or elapsed time, whose state follows a dependency
 * job. While the dependency has not finished unsuccessfully, the node shows Pending with Success.
 * Once the dependency finishes with any result other than Success, it shows Finished with
 * Canceled.
 */
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels;

public abstract class PlaceholderJobViewModel : IJobViewModelTreeNode
{
    private readonly IJob dependency;
    
    protected PlaceholderJobViewModel(IJob dependency)
    {
        this.dependency = dependency;
    }

    public abstract Enum Code { get; }

    public virtual string Id => GetType().ToString();
    public virtual JobStateViewModel State => HasBeenCancelled ? JobStateViewModel.Finished : JobStateViewModel.Pending;
    public JobResultViewModel Result => HasBeenCancelled ? JobResultViewModel.Canceled : JobResultViewModel.Success;

    /// <summary>
    /// A dependency that is still running, or that finished with Success, leaves the placeholder
    /// Pending.
    /// </summary>
    private bool HasBeenCancelled => dependency.State == JobState.Finished && dependency.Result != JobResult.Success;

    public IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get { yield break; }
    }

    public IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get { yield break; }
    }

    public virtual IStringFormatArguments CaptionArguments => new StringFormatArguments();
    public string? ElapsedTime => null;
    public double? ElapsedTimeMinutes => null;
}
