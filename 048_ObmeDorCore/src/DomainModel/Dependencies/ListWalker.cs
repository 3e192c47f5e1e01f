/*
 * Visits items in dependency order without building a graph. Each step scans the list for the
 * first item that is neither done nor in progress and whose dependencies are all done, runs the
 * callback on it, and then marks it done. List order breaks ties. Items are handled one after
 * another, each awaited before the next is picked. The done and in-progress sets are rebuilt at
 * the start of every iteration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Dependencies
{
    /// <summary>
    /// <para>A walker that visits modeller objects linearly, starting at the roots and ignoring the tree structure.</para>
    /// <para>This walker runs with time complexity O(n^2).</para>
    /// </summary>
    public class ListWalker<T> : IWalker<T>
    {
        public ListWalker(IEnumerable<T> data, IDependencyProvider<T> dependencyProvider)
        {
            _dependencyProvider = dependencyProvider;
            _data = data.ToList();
        }

        /// <summary>
        /// Iteration ends when as many items are marked done as the list holds.
        /// </summary>
        private bool Finished => _data.Count == _processed.Count;

        public void Iterate(Action<T> action)
        {
            // Blocks on the async path so that the synchronous and async walks share the same
            // ordering logic.
            IterateAsync(node =>
            {
                action(node);
                return Task.CompletedTask;
            }).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public async Task IterateAsync(Func<T, Task> iteratee)
        {
            Init();

            while (!Finished)
            {
                var current = Next();
                await iteratee(current).ConfigureAwait(false);
                ItemProcessed(current);
            }
        }

        public IReadOnlyList<T> Nodes
        {
            get
            {
                var ret = new List<T>();
                // Runs a complete walk each time the property is read.
                Iterate(ret.Add);
                return ret;
            }
        }

        #region Private functions

        private void Init()
        {
            _processed = new HashSet<T>();
            _processing = new HashSet<T>();
        }

        private IDependencyProvider<T> _dependencyProvider;
        private readonly IReadOnlyList<T> _data;
        private HashSet<T> _processed;
        private HashSet<T> _processing;
        
        private T Next()
        {
            T ret;
            lock (_processed)
            {
                // This linear scan runs once per item, which gives the quadratic cost. Example:
                // for data [A, B] where A depends on B, the first scan skips A and returns B, and
                // the next scan returns A.
                ret = _data
                    .FirstOrDefault(item =>
                        !_processing.Contains(item)
                        && !_processed.Contains(item)
                        && _dependencyProvider.GetDependencies(item).All(_processed.Contains));

                // Nothing is eligible when the remaining items depend on each other or on items
                // outside the list.
                if (ret == null)
                {
                    throw new CyclicOrMissingDependencyException();
                }

                // Marking the item as in progress stops later scans from returning it again before
                // ItemProcessed runs.
                _processing.Add(ret);
            }

            return ret;
        }

        private void ItemProcessed(T item)
        {
            lock (_processed)
            {
                _processed.Add(item);
                _processing.Remove(item);
            }
        }

        #endregion
    }
}
