namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// A job in the job tree: the job's caption, state and times, with its child jobs and messages.
/// </summary>
public interface IJobViewModelTreeNode : IJobViewModel, IJobChildrenViewModel
{
}
