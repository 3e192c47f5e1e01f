using System;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// Thrown by a walk when no remaining item has all its dependencies processed: the items depend on
/// each other in a cycle, or on an item that is not in the walk.
/// </summary>
public class CyclicOrMissingDependencyException : Exception
{
}
