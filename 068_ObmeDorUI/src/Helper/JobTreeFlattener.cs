/*
 * Turns a job view model tree into two flat lists, one of jobs and one of messages. Each entry
 * records its parent's id and its index among its siblings. The public entry uses a null parent id
 * for the root's direct children and recurses through child jobs. Messages nested under other
 * messages are walked by a separate recursion, which uses the enclosing message's Id as the parent
 * id.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

[SingleInstance(As = new[] { typeof(IJobTreeFlattener) })]
public class JobTreeFlattener : IJobTreeFlattener
{
    public FlattenedJobTree CreateFlattenedJobTree(IJobChildrenViewModel jobTreeRootNode)
    {
        return CreateFlattenedJobTree(null, jobTreeRootNode);
    }

    private static FlattenedJobTree CreateFlattenedJobTree(string parentId, IJobChildrenViewModel childrenViewModel)
    {
        var jobNodes = childrenViewModel.ChildJobs
            .Select((j, i) => CreateParentedJobViewModel(j, parentId, i));

        var messageNodes = childrenViewModel.Messages
            .Select((m, i) => CreateParentedJobMessageViewModel(m, parentId, i));

        // Each child job is cast to both the identified-node and the children interfaces, so a
        // child that lacks either throws InvalidCastException.
        var childFlattenedJobLists = childrenViewModel.ChildJobs
            .Select(j => CreateFlattenedJobTree(((IIdentifiedJobViewModelTreeNode)j).Id, (IJobChildrenViewModel)j))
            .ToList();

        var descendantMessageNodes =
            childrenViewModel.Messages.SelectMany(CreateFlattenedJobMessageNodes);

        // Jobs at this level come first, then each child's whole flattened job list in turn. For
        // root children A and B, the order is A, B, A's descendants, B's descendants.
        var flattenedJobs = jobNodes.Concat(childFlattenedJobLists.SelectMany(l => l.Jobs));
        // Messages follow the same pattern. Messages nested under this level's messages are
        // appended last, after all messages belonging to child jobs.
        var flattenedMessages = messageNodes
            .Concat(childFlattenedJobLists.SelectMany(l => l.Messages))
            .Concat(descendantMessageNodes);

        return new FlattenedJobTree(flattenedJobs.ToList(), flattenedMessages.ToList());
    }

    private static IEnumerable<IPositionedJobMessageViewModel> CreateFlattenedJobMessageNodes(
        IJobMessageViewModelTreeNode jobMessageViewModel)
    {
        var childNodes = jobMessageViewModel.ChildMessages
            .Select((m, i) => CreateParentedJobMessageViewModel(m, jobMessageViewModel.Id, i));

        var descendantNodes = jobMessageViewModel.ChildMessages.SelectMany(CreateFlattenedJobMessageNodes);

        return childNodes.Concat(descendantNodes);
    }

    private static IPositionedJobViewModel CreateParentedJobViewModel(IJobViewModelTreeNode jobViewModel, string parentId, int position)
    {
        return PositionedJobViewModel.FromViewModel(jobViewModel, parentId, position);
    }

    private static IPositionedJobMessageViewModel CreateParentedJobMessageViewModel(IJobMessageViewModelTreeNode jobViewModel, string parentId, int position)
    {
        return PositionedJobMessageViewModel.Create(jobViewModel, parentId, position);
    }
}
