using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents an empty failure context for insufficient disk space failures.
///     This record does not require any additional context information, as the failure is solely determined by the disk space availability on the Stagezap Gateway server.
/// </summary>
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
public sealed record InsufficientDiskSpaceFailureContext : 
    ITaskFailureContext
{
}
