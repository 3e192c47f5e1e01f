/*
 * Raised by the history schema merger when a column change is refused, carrying a readable reason.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

public class DestructiveHistoryTableChangeException : Exception
{
    public DestructiveHistoryTableChangeException(string message) : base(message)
    {
    }
}
