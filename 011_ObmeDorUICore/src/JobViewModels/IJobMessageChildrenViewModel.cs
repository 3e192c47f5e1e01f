/*
 * Exposes the child message nodes nested under a message-bearing view model.
 */
namespace ObmeDor.UICore.JobViewModels;

public interface IJobMessageChildrenViewModel
{
    public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages { get; }
}
