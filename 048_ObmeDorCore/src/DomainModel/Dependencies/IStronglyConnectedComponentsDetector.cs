/*
 * Groups the items reachable from the given roots into strongly connected components by following
 * their dependencies. Unlike the cycle detector, T need not be a class.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IStronglyConnectedComponentsDetector
{
    IEnumerable<StronglyConnectedComponent<T>> DetectStronglyConnectedComponents<T>(IEnumerable<T> roots)
        where T : IHasDependencies<T>;
}
