using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// The roots with everything they depend on, directly or through other items (TreeWalker walks its Nodes in dependency
/// order). Each item is listed once.
/// </summary>
public class DependencyTree<T> : IDependencyTree<T> where T : class, IHasDependencies<T>
{
    private readonly IReadOnlyList<T> _roots;

    public DependencyTree(IEnumerable<T> roots)
    {
        _roots = roots.ToList();
    }

    public IEnumerable<T> Nodes => _roots.Concat(Dependencies).Distinct();

    /// <summary>
    /// The items the roots depend on, directly or transitively.
    /// </summary>
    public IEnumerable<T> Dependencies
    {
        get
        {
            var found = new List<T>();
            var seen = new HashSet<T>();
            var pending = new Stack<T>(_roots.SelectMany(r => r.Dependencies));
            while (pending.Count > 0)
            {
                var item = pending.Pop();
                if (!seen.Add(item))
                    continue;
                found.Add(item);
                foreach (var dependency in item.Dependencies)
                    pending.Push(dependency);
            }

            return found;
        }
    }
}
