using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Provides context for <see cref="ClrAssemblyDeployFailureReason"/>.
/// </summary>
public sealed record ClrAssemblyDeployFailureReasonContext() : ITaskFailureContext;
