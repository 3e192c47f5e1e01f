/*
 * Exposes a dependency graph as its nodes and their dependencies; the out modifier makes it
 * covariant in the node type.
 */
namespace ObmeDor.Core.DomainModel.Dependencies;

using System.Collections.Generic;

public interface IDependencyTree<out T> where T : class, IHasDependencies<T>
{
    IEnumerable<T> Nodes { get; }    
    IEnumerable<T> Dependencies { get; }
}
