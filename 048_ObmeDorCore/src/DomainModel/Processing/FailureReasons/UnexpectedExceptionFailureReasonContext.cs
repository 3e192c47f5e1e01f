/*
 * Empty marker context that selects the unexpected exception failure factory.
 */
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public sealed record UnexpectedExceptionFailureReasonContext : ITaskFailureContext
{
}
