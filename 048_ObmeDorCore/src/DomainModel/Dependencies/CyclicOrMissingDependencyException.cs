using System;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// Thrown by ListWalker when no remaining item has all its dependencies processed: the items depend on each other in a
/// cycle, or one depends on an item that isn't in the walked list.
/// </summary>
public class CyclicOrMissingDependencyException : Exception
{
    public CyclicOrMissingDependencyException()
        : base("The items have a cyclic dependency or depend on an item that is not in the list.")
    {
    }
}
