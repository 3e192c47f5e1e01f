using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// allows a tree of objects to be walked based on their dependencies
/// - guarantees that each dependency is below it (will be walked after) its dependant
/// </summary>
public interface IDependencyWalker<out T> : IWalker<T>
    where T : class, IHasDependencies<T>
{
    /// <summary>
    /// Runs the action on dependencies only; the contract keeps each dependency after its
    /// dependant.
    /// </summary>
    void IterateDependenciesOnly(Action<T> action);
    /// <summary>
    /// Starting items from which the walk reached every other node.
    /// </summary>
    IReadOnlyList<T> Roots { get; }
}
