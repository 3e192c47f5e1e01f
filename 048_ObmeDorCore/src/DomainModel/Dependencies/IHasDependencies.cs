/*
 * Lets an object enumerate the items it depends on; the out modifier allows covariant use of the
 * interface.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IHasDependencies<out T>
{
    IEnumerable<T> Dependencies { get; }
}
