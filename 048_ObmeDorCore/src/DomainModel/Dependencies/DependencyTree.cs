using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// Every node reachable from the roots through their dependencies, each once (node equality), in
/// an order where each node comes before everything it depends on (dependants first).
/// Dependencies are the nodes reached as another node's dependency, in the same order.
/// </summary>
public class DependencyTree<T> : IDependencyTree<T> where T : class, IHasDependencies<T>
{
    private readonly List<T> _nodes = new();
    private readonly List<T> _dependencies = new();

    public DependencyTree(IEnumerable<T> roots)
    {
        var visited = new HashSet<T>();
        var isDependency = new HashSet<T>();
        var postOrder = new List<T>();
        foreach (var root in roots)
            Visit(root, visited, isDependency, postOrder);
        for (var i = postOrder.Count - 1; i >= 0; i--)
        {
            _nodes.Add(postOrder[i]);
            if (isDependency.Contains(postOrder[i]))
                _dependencies.Add(postOrder[i]);
        }
    }

    public IEnumerable<T> Nodes => _nodes;

    public IEnumerable<T> Dependencies => _dependencies;

    private static void Visit(T node, HashSet<T> visited, HashSet<T> isDependency, List<T> postOrder)
    {
        if (!visited.Add(node))
            return;
        foreach (var dependency in node.Dependencies)
        {
            isDependency.Add(dependency);
            Visit(dependency, visited, isDependency, postOrder);
        }
        postOrder.Add(node);
    }
}
