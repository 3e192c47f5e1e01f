namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// Orders sibling jobs of a parallel group for display: finished jobs first, then running ones,
/// then those still waiting or pending; jobs in the same state keep the order they came in.
/// </summary>
public static class JobViewModelTreeNodeExtensions
{
    public static IEnumerable<IJobViewModelTreeNode> OrderJobNodes(this IEnumerable<IJobViewModelTreeNode> nodes) =>
        nodes.OrderBy(n => n.State switch
        {
            JobStateViewModel.Finished => 0,
            JobStateViewModel.Running => 1,
            _ => 2
        });
}
