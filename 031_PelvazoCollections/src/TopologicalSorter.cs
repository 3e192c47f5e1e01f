/*
 * Orders nodes so that each comes after everything it depends on, by depth-first search over
 * dependency arrays read once in the constructor. Sort walks the nodes in their given order and
 * emits each node's dependencies, recursively, before the node, skipping nodes already emitted.
 * Node values must be distinct, and every dependency must itself be in the node list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    public class TopologicalSorter<T>
    {
        private readonly IReadOnlyList<T> _nodes;
        private readonly Dictionary<T, T[]> _dependencies;
        public TopologicalSorter(IReadOnlyList<T> nodes, [InstantHandle] Func<T, IEnumerable<T>> getDependencies)
        {
            _nodes = nodes;
            _dependencies = _nodes.ToDictionary(n => n, n => getDependencies(n).ToArray());
        }

        public IReadOnlyList<T> Sort()
        {
            var visitStates = _nodes.ToDictionary(n => n, n => State.Unvisited);

            // For nodes [A, B] with A depending on B, the walk from A yields [B, A] and the walk
            // from B yields nothing, giving [B, A].
            return _nodes.SelectMany(n => DependantsThenSelf(n, visitStates)).ToArray();
        }

        private IReadOnlyCollection<T> DependantsThenSelf(T node, Dictionary<T, State> states)
        {
            if (states[node] == State.Complete)
            {
                return Array.Empty<T>();
            }

            // Visited marks a node on the current path, so reaching it again means a cycle, as
            // when A depends on B and B on A.
            if (states[node] == State.Visited)
            {
                throw new CyclicDependencyException();
            }

            states[node] = State.Visited;

            var result = _dependencies[node].SelectMany(n => DependantsThenSelf(n, states)).Append(node).ToArray();

            states[node] = State.Complete;

            return result;
        }

        private enum State
        {
            Unvisited,
            Visited,
            Complete
        }
    }
}
