using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Dependencies
{
    /// <summary>
    /// <para>A tree walker visits nodes dependency-first.</para>
    /// <para>That is, children are always processed before their parents.</para>
    /// <para>The cost of constructing the walker is O(n) in the worst case but if only a subtree of the whole model is iterated the cost won't be paid by the whole graph.</para>
    /// </summary>
    internal class TreeWalker<T>: IDependencyWalker<T> where T : class, IHasDependencies<T>
    {
        internal TreeWalker(IEnumerable<T> roots)
        {
            _roots = roots.ToList();
        }

        public void Iterate(Action<T> action)
        {
            Iterate(Tree.Nodes, action);
        }

        public Task IterateAsync(Func<T, Task> iteratee)
        {
            return IterateAsync(Tree.Nodes, iteratee);
        }

        public void IterateDependenciesOnly(Action<T> action)
        {
            Iterate(Tree.Dependencies, action);
        }

        public IReadOnlyList<T> Roots => _roots;

        /// <summary>
        /// This copy is taken before any iteration starts, so building Nodes never re-runs the
        /// walk.
        /// </summary>
        public IReadOnlyList<T> Nodes => Tree.Nodes.ToList();

        #region Private methods

        private IDependencyTree<T> Tree
        {
            get
            {
                // The tree is built once on first use and reused afterwards, so later edits to the
                // roots' dependencies are not picked up.
                if (_tree == null)
                {
                    var cycleDetector = new DependencyCycleDetector();
                    // Cycles are rejected before the tree is built, so ListWalker's own cycle
                    // error is not reached here.
                    if (cycleDetector.DetectDependencyCycles(_roots).Any())
                    {
                        throw new Pelvazo.Collections.CyclicDependencyException();
                    }

                    _tree = new DependencyTree<T>(_roots);
                }

                return _tree;
            }
        }

        private readonly IReadOnlyList<T> _roots;
        private IDependencyTree<T> _tree;

        private static Task IterateAsync(IEnumerable<T> nodes, Func<T, Task> action)
        {
            // The nodes are ordered again by their declared dependencies, so children still come
            // before parents whatever order the tree returns them in.
            var dependencyProvider = new HasDependenciesDependencyProvider<T>();
            var walker = new ListWalker<T>(nodes, dependencyProvider);
            return walker.IterateAsync(action);
        }

        private static void Iterate(IEnumerable<T> nodes, Action<T> action)
        {
            var dependencyProvider = new HasDependenciesDependencyProvider<T>();
            var walker = new ListWalker<T>(nodes, dependencyProvider);
            walker.Iterate(action);
        }

        #endregion
    }
}
