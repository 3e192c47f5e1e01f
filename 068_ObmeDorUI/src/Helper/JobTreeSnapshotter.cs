/*
 * Copies a live job view model tree into snapshot objects whose properties are read once and then
 * fixed. Job nodes that are not running are stored in the caller's concurrent dictionary by Id. On
 * later calls they are reused while their state stays the same, which lets repeated snapshots skip
 * rebuilding those subtrees. Running jobs are rebuilt every time. Message nodes are never cached
 * and are copied recursively on every call. The root has no Id and is not cached.
 */
using Autofac.AttributeExtensions;
using System.Collections.Concurrent;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

[SingleInstance(As = new[] { typeof(IJobTreeSnapshotter) })]
public class JobTreeSnapshotter : IJobTreeSnapshotter
{
    public JobTreeViewModelRootNodeSnapshot SnapshotJobTree(
        IJobViewModelTreeRootNode rootNode, 
        ConcurrentDictionary<string, JobViewModelSnapshot> jobViewModelSnapshots)
    {
        var state = rootNode.State;
        var result = rootNode.Result;
        var childJobs = rootNode.ChildJobs.Select(node => SnapshotJobNode(node, jobViewModelSnapshots)).ToList();
        var messages = rootNode.Messages.Select(SnapshotMessageNode).ToList();
        return new JobTreeViewModelRootNodeSnapshot(state, result, childJobs, messages);
    }

    private static JobViewModelSnapshot SnapshotJobNode(
        IJobViewModelTreeNode jobNode, 
        ConcurrentDictionary<string, JobViewModelSnapshot> jobViewModelSnapshots)
    {
        // We only store the snapshot in the cache if the job is not in the running state.
        // This ensure that we will not a stale snapshot of the running job.
        var state = jobNode.State;
        // A cached entry is reused only if the live state still matches, so a job that moves
        // between two non-running states gets a fresh snapshot. Reusing an entry also reuses its
        // whole child subtree, so nothing below that job is read again.
        if (state != JobStateViewModel.Running
            && jobViewModelSnapshots.TryGetValue(jobNode.Id, out var existing)
            && existing.State == state)
        {
            return existing;
        }

        var result = jobNode.Result;
        var elapsedTime = jobNode.ElapsedTime;
        var id = jobNode.Id;
        var code = jobNode.Code;
        // PipelineId is set only when the live node implements IPipelineJobViewModel; otherwise
        // the snapshot gets null.
        var pipelineId = (jobNode as IPipelineJobViewModel)?.PipelineId;
        var captionArguments = jobNode.CaptionArguments;
        // Children are snapshotted recursively with the same dictionary, so a running parent can
        // still reuse the cached snapshots of its non-running children.
        var childJobs = jobNode.ChildJobs.Select(n => SnapshotJobNode(n, jobViewModelSnapshots)).ToList();
        var messages = jobNode.Messages.Select(SnapshotMessageNode).ToList();
        var snapshot = new JobViewModelSnapshot(
            state, 
            result, 
            elapsedTime, 
            jobNode.ElapsedTimeMinutes, 
            id, 
            code, 
            captionArguments, 
            childJobs, 
            messages, 
            pipelineId);

        // Cache the job snapshot unless it is still running
        // (If it is still running we do not need to cache it, as the latest has already been returned)
        if (snapshot.State != JobStateViewModel.Running)
        {
            // The indexer overwrites any older entry for this Id, such as one stored under a
            // different non-running state.
            jobViewModelSnapshots[jobNode.Id] = snapshot;
        }
        return snapshot;
    }

    private static IJobMessageViewModelTreeNode SnapshotMessageNode(
        IJobMessageViewModelTreeNode messageNode)
    {
        var id = messageNode.Id;
        var messageType = messageNode.MessageType;
        var message = messageNode.Message;
        var messageArguments = messageNode.MessageArguments;
        var childMessages = messageNode.ChildMessages.Select(SnapshotMessageNode).ToList();
        // A message snapshot holds no parent or position. The flattener derives both from where
        // the message sits in the tree.
        return new JobMessageViewModelSnapshot(id, messageType, message, messageArguments, childMessages);
    }
}

/// <summary>
/// Job node whose values are fixed at construction. When built by the snapshotter, ChildJobs and
/// Messages are backed by the lists it created, though they are exposed only as IEnumerable.
/// </summary>
public class JobViewModelSnapshot : IPipelineJobViewModel, IJobViewModelTreeNode
{
    public JobViewModelSnapshot(
        JobStateViewModel state,
        JobResultViewModel result,
        string elapsedTime,
        double? elapsedTimeMinutes,
        string id,
        Enum code,
        IStringFormatArguments captionArguments,
        IReadOnlyList<IJobViewModelTreeNode> childJobs,
        IReadOnlyList<IJobMessageViewModelTreeNode> messages,
        Guid? pipelineId)
    {
        this.State = state;
        this.Result = result;
        this.ElapsedTime = elapsedTime;
        this.ElapsedTimeMinutes = elapsedTimeMinutes;
        this.Id = id;
        this.Code = code;
        this.CaptionArguments = captionArguments;
        this.ChildJobs = childJobs;
        this.Messages = messages;
        this.PipelineId = pipelineId;
    }

    public JobStateViewModel State { get; }

    public JobResultViewModel Result { get; }

    public string ElapsedTime { get; }

    public double? ElapsedTimeMinutes { get; }

    public string Id { get; }

    public Enum Code { get; }

    public IStringFormatArguments CaptionArguments { get; }

    public IEnumerable<IJobViewModelTreeNode> ChildJobs { get; }

    public IEnumerable<IJobMessageViewModelTreeNode> Messages { get; }

    public Guid? PipelineId { get; }
}
