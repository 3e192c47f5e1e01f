/*
 * Returns the dependencies of an item passed in, so T needs no dependency list of its own and has
 * no constraint.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IDependencyProvider<T>
{
    IEnumerable<T> GetDependencies(T item);
}
