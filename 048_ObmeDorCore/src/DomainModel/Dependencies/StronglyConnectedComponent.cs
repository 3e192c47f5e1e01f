using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// A group of nodes each of which can reach every other through its dependencies, as found by an
/// <see cref="IStronglyConnectedComponentsDetector"/>; a node outside any cycle forms a group of one.
/// </summary>
public class StronglyConnectedComponent<T>
{
    public StronglyConnectedComponent(IReadOnlyList<T> nodes)
    {
        Nodes = nodes;
    }

    public IReadOnlyList<T> Nodes { get; }
}
