/*
 * Walks a pipeline's created-time dependency graph depth-first and gathers timestamp values of
 * type T, with subclasses supplying the two functions that fetch the times. A pipeline judged to
 * perform a warehouse incremental merge ends its branch and contributes only its warehouse time.
 * Any other pipeline contributes its staging times plus those of all its dependencies. Every
 * branch carries a hasResults flag, and a false from any branch empties the whole answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.IncrementalLoad
{
    public abstract class CreatedTimeDependencyTimestampsProviderBase<T>
    {
        private IPipelinePerformsWarehouseIncrementalMergeJudge _warehouseIncrementalMergeJudge;
        private ICreatedTimeDependenciesProvider _createdTimeDependenciesProvider;

        /// <summary>
        /// Keyed only by pipeline id and never cleared, so later calls on the same instance reuse
        /// the first results whatever functions they pass; values are stored as arrays so
        /// re-enumeration does not repeat the lookup.
        /// </summary>
        private readonly Dictionary<DomainObjectId, (IReadOnlyList<T>, bool hasResults)> _cachedStagingTimes;
        private readonly Dictionary<DomainObjectId, (Maybe<T>, bool hasResults)> _cachedWarehouseTimes;

        protected CreatedTimeDependencyTimestampsProviderBase(IPipelinePerformsWarehouseIncrementalMergeJudge warehouseIncrementalMergeJudge, ICreatedTimeDependenciesProvider createdTimeDependenciesProvider)
        {
            _warehouseIncrementalMergeJudge = warehouseIncrementalMergeJudge;
            _createdTimeDependenciesProvider = createdTimeDependenciesProvider;
            _cachedStagingTimes = new Dictionary<DomainObjectId, (IReadOnlyList<T>, bool hasResults)>();
            _cachedWarehouseTimes = new Dictionary<DomainObjectId, (Maybe<T>, bool hasResults)>();
        }

        /// <summary>
        /// Starts each walk with a fresh visited set and turns a failed walk into an empty
        /// sequence.
        /// </summary>
        protected IEnumerable<T> TraverseCreatedTimeDependencies(IPipeline pipeline, Func<IPipeline, (Maybe<T>, bool hasResults)> timesForWarehouseIncrementalMerge, Func<IPipeline, (IEnumerable<T>, bool hasResults)> timesForNonWarehouseIncrementalMerge)
        {
            var result = TraverseCreatedTimeDependencies(pipeline, timesForWarehouseIncrementalMerge, timesForNonWarehouseIncrementalMerge, new HashSet<DomainObjectId>());
            if (result.Item2)
            {
                return result.Item1;
            }

            return Enumerable.Empty<T>();
        }

        private (IEnumerable<T>, bool hasResults) TraverseCreatedTimeDependencies(IPipeline pipeline, Func<IPipeline, (Maybe<T>, bool hasResults)> timesForWarehouseIncrementalMerge, Func<IPipeline, (IEnumerable<T>, bool hasResults)> timesForNonWarehouseIncrementalMerge, HashSet<DomainObjectId> visitedPipelines)
        {
            // The visited set is shared by sibling branches, so a dependency reached twice,
            // through a cycle or by two paths, is counted once and then yields nothing while still
            // reporting success.
            if (!visitedPipelines.Add(pipeline.Id)) // exit circular dependency loop
            {
                return (Array.Empty<T>(), true);
            }

            // Dependencies of a warehouse-merge pipeline are not visited; its cached optional
            // value becomes the branch result.
            if (_warehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(pipeline))
            {
                var currentTimes = GetCachedTimes(pipeline, p => timesForWarehouseIncrementalMerge(p));
                return (currentTimes.Item1, currentTimes.Item2);
            }
            var times = GetCachedTimes(pipeline, p => timesForNonWarehouseIncrementalMerge(p));
            if (!times.Item2)
            {
                return (Array.Empty<T>(), false);
            }
            // ToList runs every recursive walk at once, so every dependency is visited and cached
            // even when an earlier one fails. For example, if A depends on B and C and B reports
            // false, C is still walked, and A returns empty with false.
            var enumerables = _createdTimeDependenciesProvider.CreatedTimeDependencies(pipeline).Select(d => TraverseCreatedTimeDependencies(d, timesForWarehouseIncrementalMerge, timesForNonWarehouseIncrementalMerge, visitedPipelines)).ToList();
            if (enumerables.Any(d => !d.Item2))
            {
                return (Array.Empty<T>(), false);
            }
            // The pipeline's own times come before those of its dependencies, in dependency order.
            return (times.Item1.Concat(enumerables.SelectMany(d => d.Item1)), true);
        }

        private (Maybe<T>, bool hasResults) GetCachedTimes(IPipeline pipeline, Func<IPipeline, (Maybe<T>, bool hasResults)> func)
        {
            return _cachedWarehouseTimes.GetOrCreateNew(pipeline.Id, () => func(pipeline));
        }

        /// <summary>
        /// Selected over the other overload by the function's return type.
        /// </summary>
        private (IEnumerable<T>, bool hasResults) GetCachedTimes(IPipeline pipeline, Func<IPipeline, (IEnumerable<T>, bool hasResults)> func)
        {
            var cachedTimes = _cachedStagingTimes.GetOrCreateNew(pipeline.Id, () =>
            {
                var (times, hasResults) = func(pipeline);
                return (times.ToArray(), hasResults);
            });

            return (cachedTimes.Item1, cachedTimes.Item2);
        }
    }
}
