using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

/// <summary>
/// Dependency provider for items that expose their own dependencies.
/// </summary>
public class HasDependenciesDependencyProvider<T> : IDependencyProvider<T> where T : IHasDependencies<T>
{
    public IEnumerable<T> GetDependencies(T item) => item.Dependencies;
}
