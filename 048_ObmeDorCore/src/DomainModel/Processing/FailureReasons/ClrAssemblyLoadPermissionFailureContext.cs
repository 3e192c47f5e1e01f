using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Provides context for <see cref="ClrAssemblyLoadPermissionFailureReason"/>.
/// </summary>
public sealed record ClrAssemblyLoadPermissionFailureContext() : ITaskFailureContext;
