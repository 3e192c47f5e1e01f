/*
 * Finds the dependency cycles reachable from the given roots, for any reference type that lists
 * its own dependencies.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IDependencyCycleDetector
{
    IEnumerable<DependencyCycle<T>> DetectDependencyCycles<T>(IEnumerable<T> roots) where T : class, IHasDependencies<T>;
}
