using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// Reports the dependency cycles reachable from the roots: each group of two or more items that
/// depend on each other, and each item that depends on itself.
/// </summary>
[SingleInstance(As = new[] { typeof(IDependencyCycleDetector) })]
public class DependencyCycleDetector : IDependencyCycleDetector
{
    public IEnumerable<DependencyCycle<T>> DetectDependencyCycles<T>(IEnumerable<T> roots) where T : class, IHasDependencies<T>
    {
        return new TarjansStronglyConnectedComponentsDetector<T>(roots, n => n.Dependencies)
            .DetectStronglyConnectedComponents()
            .Where(c => c.Nodes.Count > 1 || c.Nodes[0].Dependencies.Contains(c.Nodes[0]))
            .Select(c => new DependencyCycle<T>(c.Nodes))
            .ToList();
    }
}
