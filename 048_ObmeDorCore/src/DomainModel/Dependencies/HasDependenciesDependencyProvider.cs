using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// The dependencies of an item that lists its own (what TreeWalker hands ListWalker).
/// </summary>
public class HasDependenciesDependencyProvider<T> : IDependencyProvider<T> where T : IHasDependencies<T>
{
    public IEnumerable<T> GetDependencies(T item) => item.Dependencies;
}
