using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// Finds the strongly connected components of the graph reached from the roots by following each
/// node's dependencies (Tarjan's algorithm). Every reached node is in exactly one component; a node
/// outside any cycle is a component of its own. Each component lists its nodes in the order the
/// search reached them, so a simple cycle A → B → C → A found from A comes back as A, B, C.
/// </summary>
public class TarjansStronglyConnectedComponentsDetector<T>
{
    private readonly IEnumerable<T> _roots;
    private readonly Func<T, IEnumerable<T>> _dependencies;

    public TarjansStronglyConnectedComponentsDetector(IEnumerable<T> roots, Func<T, IEnumerable<T>> dependencies)
    {
        _roots = roots;
        _dependencies = dependencies;
    }

    public IEnumerable<StronglyConnectedComponent<T>> DetectStronglyConnectedComponents()
    {
        var search = new Search(_dependencies);
        foreach (var root in _roots)
        {
            if (!search.Index.ContainsKey(root))
            {
                search.Visit(root);
            }
        }
        return search.Components;
    }

    private class Search
    {
        private readonly Func<T, IEnumerable<T>> _dependencies;
        private readonly Dictionary<T, int> _lowLink = new();
        private readonly HashSet<T> _onStack = new();
        private readonly List<T> _stack = new();

        public Search(Func<T, IEnumerable<T>> dependencies)
        {
            _dependencies = dependencies;
        }

        public Dictionary<T, int> Index { get; } = new();

        public List<StronglyConnectedComponent<T>> Components { get; } = new();

        public void Visit(T node)
        {
            Index[node] = Index.Count;
            _lowLink[node] = Index[node];
            _stack.Add(node);
            _onStack.Add(node);

            foreach (var dependency in _dependencies(node) ?? Enumerable.Empty<T>())
            {
                if (!Index.ContainsKey(dependency))
                {
                    Visit(dependency);
                    _lowLink[node] = Math.Min(_lowLink[node], _lowLink[dependency]);
                }
                else if (_onStack.Contains(dependency))
                {
                    _lowLink[node] = Math.Min(_lowLink[node], Index[dependency]);
                }
            }

            if (_lowLink[node] == Index[node])
            {
                var start = _stack.LastIndexOf(node);
                var nodes = _stack.GetRange(start, _stack.Count - start);
                _stack.RemoveRange(start, nodes.Count);
                _onStack.ExceptWith(nodes);
                Components.Add(new StronglyConnectedComponent<T>(nodes));
            }
        }
    }
}
