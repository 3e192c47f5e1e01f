using System.Collections.Generic;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models;

/// <summary>
///     A job messages paired with its parent id and its sibling position, as needed
///     to identify a job message within a tree of job messages.
/// </summary>
public record PositionedJobMessageViewModel(
    string Id,
    string? ParentId,
    JobMessageTypeViewModel MessageType,
    string Message,
    IEnumerable<object> MessageArguments,
    int Position) : IPositionedJobMessageViewModel
{
    /// <summary>
    ///     Creates a new instance for <paramref name="jobMessageViewModel"/> at the given <paramref name="parentId"/> and
    ///     <paramref name="position"/>.
    /// </summary>
    public static PositionedJobMessageViewModel Create(
        IJobMessageViewModelTreeNode jobMessageViewModel,
        string? parentId,
        int position) => new(
            jobMessageViewModel.Id,
            parentId,
            jobMessageViewModel.MessageType,
            jobMessageViewModel.Message,
            jobMessageViewModel.MessageArguments.Arguments,
            position);
}
