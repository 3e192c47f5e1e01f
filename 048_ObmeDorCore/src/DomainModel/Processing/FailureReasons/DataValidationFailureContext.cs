using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Provides context for <see cref="DataValidationFailureReason"/>.
/// </summary>
public sealed record DataValidationFailureContext(string PipelineName, string DataValidationMessage) : ITaskFailureContext;
