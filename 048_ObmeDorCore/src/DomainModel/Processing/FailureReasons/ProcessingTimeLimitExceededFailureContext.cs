/*
 * A memberless record that marks task failures caused by an exceeded processing time limit.
 */
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public sealed record ProcessingTimeLimitExceededFailureContext : ITaskFailureContext;
