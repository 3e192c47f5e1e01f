namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// The root of a job tree: the overall state and result, the top-level jobs and the root's messages.
/// </summary>
public interface IJobViewModelTreeRootNode : IJobResultViewModel, IJobChildrenViewModel
{
}
