using System;
using System.Collections.Generic;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models;

/// <summary>
///     A leaf node containing free-form detail information below some other node in a tree.
/// </summary>
public record DetailNode(
    int Position,
    IReadOnlyList<MessageNode> Extra,
    IReadOnlyList<MessageNode> Messages,
    IReadOnlyList<PrintableTreeNode> Data) : PrintableTreeNode(Position)
{
    /// <summary>
    ///     The constant, empty detail node.
    /// </summary>
    public static readonly DetailNode Empty = new(0, [], [], []);
}

/// <summary>
///     A branch node describing a job in a tree.
/// </summary>
public record JobNode(
    int Position,
    JobStateViewModel State,
    JobResultViewModel Result,
    Enum? Code,
    string? CodeType,
    IReadOnlyList<object>? Arguments,
    string? ElapsedTime,
    double? ElapsedTimeMinutes,
    IReadOnlyList<PrintableTreeNode> Children) : PrintableTreeNode(Position);
