/*
 * Decides whether a job or message node from a newer flattened tree differs from its counterpart
 * in an older one. It compares the fields of each kind and, for both kinds, the node's parent id
 * and sibling position.
 */
using Autofac.AttributeExtensions;
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

[SingleInstance(As = new[] { typeof(IJobTreeNodeChangesDetector) })]
public class JobTreeNodeChangesDetector : IJobTreeNodeChangesDetector
{
    public bool JobHasChanged(IPositionedJobViewModel newJob, IPositionedJobViewModel oldJob)
    {
        return oldJob.State != newJob.State
               || oldJob.Result != newJob.Result
               || oldJob.ElapsedTime != newJob.ElapsedTime
               || !oldJob.Code.Equals(newJob.Code)
               || ArgumentsHaveChanged(oldJob.CaptionArguments, newJob.CaptionArguments)
               || NodePositionHasChanged(newJob, oldJob);
    }

    private static bool ArgumentsHaveChanged(IEnumerable<object> oldArguments, IEnumerable<object> newArguments)
    {
        var oldArgs = oldArguments.ToList();
        IReadOnlyList<object> newArgs = newArguments.ToList();
        // SequenceEqual compares element by element with default equality, so the same arguments
        // in a different order count as a change.
        return !oldArgs.SequenceEqual(newArgs);
    }

    public bool MessagesHasChanged(IPositionedJobMessageViewModel newMessage, IPositionedJobMessageViewModel oldMessage)
    {
        return oldMessage.MessageType != newMessage.MessageType
               || oldMessage.Message != newMessage.Message
               || ArgumentsHaveChanged(oldMessage.MessageArguments, newMessage.MessageArguments)
               || NodePositionHasChanged(oldMessage, newMessage);
    }

    private static bool NodePositionHasChanged(IPositionedJobTreeNodeViewModel newPositionedNode, IPositionedJobTreeNodeViewModel oldPositionedNode)
    {
        return oldPositionedNode.Position != newPositionedNode.Position
               || oldPositionedNode.ParentId != newPositionedNode.ParentId;
    }
}
