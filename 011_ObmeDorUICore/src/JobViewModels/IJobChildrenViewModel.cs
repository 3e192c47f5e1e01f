/*
 * Exposes a job node's child job nodes and its message nodes.
 */
namespace ObmeDor.UICore.JobViewModels;

public interface IJobChildrenViewModel
{
    IEnumerable<IJobViewModelTreeNode> ChildJobs { get; }
    IEnumerable<IJobMessageViewModelTreeNode> Messages { get; }
}
