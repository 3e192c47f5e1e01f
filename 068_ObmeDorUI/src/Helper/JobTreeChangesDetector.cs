/*
 * Compares two flattened job trees and reports which job and message nodes were added or changed
 * and which node ids disappeared. Jobs and messages are diffed separately by the same generic
 * routine, which matches nodes by Id. The node changes detector supplies the change test for each
 * kind. The deleted ids of both kinds are then merged into one list.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Models;

namespace ObmeDor.UI.Helper;

[SingleInstance(As = new[] { typeof(IJobTreeChangesDetector) })]
public class JobTreeChangesDetector : IJobTreeChangesDetector
{
    private readonly IJobTreeNodeChangesDetector jobTreeNodeChangesDetector;

    public JobTreeChangesDetector(IJobTreeNodeChangesDetector jobTreeNodeChangesDetector)
    {
        this.jobTreeNodeChangesDetector = jobTreeNodeChangesDetector;
    }

    public JobTreeChanges DetectJobTreeChanges(
        FlattenedJobTree oldFlattenedJobTree, 
        FlattenedJobTree latestFlattenedJobTree)
    {
        var (addedOrChangedJobs, deletedJobs) = GetNodeChanges(
            oldFlattenedJobTree.Jobs, 
            latestFlattenedJobTree.Jobs, 
            this.jobTreeNodeChangesDetector.JobHasChanged);

        var (addedOrChangedMessages, deletedMessages) = GetNodeChanges(
            oldFlattenedJobTree.Messages,
            latestFlattenedJobTree.Messages,
            this.jobTreeNodeChangesDetector.MessagesHasChanged);

        // Deleted job ids come first, followed by deleted message ids, so callers get one mixed
        // list with no kind marker.
        return new JobTreeChanges(addedOrChangedJobs, addedOrChangedMessages, deletedJobs.Concat(deletedMessages).ToList());
    }

    private static NodeChanges<T> GetNodeChanges<T>(
        IReadOnlyList<T> oldNodes, 
        IReadOnlyList<T> latestNodes,
        Func<T, T, bool> nodeHasChanged)
        where T : IPositionedJobTreeNodeViewModel
    {
        // ToDictionary throws if the old list holds two nodes with the same Id, so ids must be
        // unique within each kind.
        var oldNodesLookup = oldNodes.ToDictionary(n => n.Id, n => n);

        // A node whose Id is absent from the old tree counts as added, and no change test runs for
        // it.
        var addedJobs = latestNodes.Where(j => !oldNodesLookup.ContainsKey(j.Id));
        // The latest node is passed first and the old one second, matching the detector's (new,
        // old) parameter order. For example, with old ids {a, b} and latest ids {b, c}, c is
        // added, b is listed only if nodeHasChanged returns true, and a is reported as deleted.
        var changedPositionedJobs = latestNodes
            .Where(j => oldNodesLookup.ContainsKey(j.Id))
            .Where(j => nodeHasChanged(j, oldNodesLookup[j.Id]));

        var currentNodeIds = latestNodes.Select(j => j.Id).ToHashSet();
        var deletedPreviousNodeIds = oldNodes.Select(oj => oj.Id).Where(id => !currentNodeIds.Contains(id));
        // Added nodes precede changed ones in the result, so the list does not follow the latest
        // tree's order.
        return new NodeChanges<T>(
            addedJobs.Concat(changedPositionedJobs).ToList(), 
            deletedPreviousNodeIds.ToList());
    }

    private record NodeChanges<T>(
        IReadOnlyList<T> AddedOrChangedNodes, 
        IReadOnlyList<string> DeletedNodeIds)
        where T : IPositionedJobTreeNodeViewModel;
}

public class JobTreeChanges 
{
    public JobTreeChanges(IReadOnlyList<IPositionedJobViewModel> addedOrChangedJobs,
        IReadOnlyList<IPositionedJobMessageViewModel> addedOrChangedMessages,
        IReadOnlyList<string> deletedNodeIds)
    {
        AddedOrChangedJobs = addedOrChangedJobs;
        AddedOrChangedMessages = addedOrChangedMessages;
        DeletedNodeIds = deletedNodeIds;
    }

    public IReadOnlyList<IPositionedJobViewModel> AddedOrChangedJobs { get; private set; }
    public IReadOnlyList<IPositionedJobMessageViewModel> AddedOrChangedMessages { get; private set; }
    public IReadOnlyList<string> DeletedNodeIds { get; private set; }
}
