using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// A set of nodes that depend on each other in a circle, as found by an
/// <see cref="IDependencyCycleDetector"/>; the nodes are listed in the order the search reached them.
/// </summary>
public class DependencyCycle<T>
{
    public DependencyCycle(IReadOnlyList<T> nodes)
    {
        Nodes = nodes;
    }

    public IReadOnlyList<T> Nodes { get; }
}
