/*
 * Runs the dependency cycle detector over the given roots once and keeps the result as an array,
 * so later calls reuse the first detection instead of walking the graph again.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class CachedDependencyCycleProvider<T> where T : class, IHasDependencies<T>
    {
        private IDependencyCycleDetector _dependencyCycleDetector;
        private IEnumerable<T> _roots;
        private IReadOnlyList<DependencyCycle<T>> _dependencyCycles;

        public CachedDependencyCycleProvider(IDependencyCycleDetector dependencyCycleDetector, IEnumerable<T> roots)
        {
            _dependencyCycleDetector = dependencyCycleDetector;
            _roots = roots;
        }
        
        /// <summary>
        /// A null field marks "not yet computed"; a run that finds no cycles stores an empty array,
        /// so it is not repeated. Roots changed after the first call are not seen.
        /// </summary>
        public IEnumerable<DependencyCycle<T>> GetDependencyCycles() => _dependencyCycles ?? (_dependencyCycles = DetectDependencyCycles());

        private IReadOnlyList<DependencyCycle<T>> DetectDependencyCycles() => _dependencyCycleDetector.DetectDependencyCycles(_roots).ToArray();
    }
}
