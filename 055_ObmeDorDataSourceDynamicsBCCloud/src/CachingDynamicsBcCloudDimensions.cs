/*
 * Serves the Dynamics BC Cloud dimensions of each configured data source from an in-memory cache
 * of fetch tasks. On the first request for a source, it converts the source's settings, calls the
 * dimensions client and converts each returned item. RefreshFinancialDimensions clears an external
 * cache key and the local entry, so the next GetDimensions call fetches again.
 */
namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using ObmeDor.DataSource.DynamicsBCCloud.Smart.Dto.Converters;
    using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Source;
    using ObmeDor.ModelUpdating;

    /// <summary>
    /// Registered per lifetime scope under both interfaces, so the cache is shared only within one
    /// scope.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsBcCloudDimensions), typeof(IDynamicsBcCloudDimensionsRefresher) })]
    public class CachingDynamicsBcCloudDimensions : IDynamicsBcCloudDimensions, IDynamicsBcCloudDimensionsRefresher
    {
        private IDynamicsBcCloudDimensionsClient client;
        private IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private DynamicsBcCloudDimensionsConverter dimensionsConverter;
        private ICacheInvalidator cacheInvalidator;
        // Caches the task rather than the result, so concurrent callers for the same source await
        // one fetch. A faulted task stays cached until RefreshFinancialDimensions removes it; a
        // cancelled task is removed so the next caller starts a new fetch.
        private readonly ConcurrentDictionary<DomainObjectId, Task<IReadOnlyList<DynamicsBcCloudDimension>>> _cache;

        public CachingDynamicsBcCloudDimensions(IDynamicsBcCloudDimensionsClient client, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter, DynamicsBcCloudDimensionsConverter dimensionsConverter, ICacheInvalidator cacheInvalidator)
        {
            this.client = client;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.dimensionsConverter = dimensionsConverter;
            this.cacheInvalidator = cacheInvalidator;
            _cache = new ConcurrentDictionary<DomainObjectId, Task<IReadOnlyList<DynamicsBcCloudDimension>>>();
        }

        public Task<IReadOnlyList<DynamicsBcCloudDimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // Entries are keyed by data source id. The factory captures the cancellationToken of
            // the caller that creates the entry, so later callers share a fetch that only that
            // first token can cancel.
            var task = _cache.GetOrAdd(dataSource.Id, async (_) =>
            {
                var settings = dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
                // The 60-minute value is passed to the client as the proxy timeout.
                var dimensions = await client.GetDimensions(dataSource, settings, TimeSpan.FromMinutes(60), cancellationToken).ConfigureAwait(false);
                return dimensions.Select(dimensionsConverter.FromSerializationModel).ToArray();
            });
            // This continuation is attached on every call, including cache hits, and runs only if
            // the task is cancelled. Removing by key and value together deletes the entry only
            // while it still holds this same task, so a newer task stored after a refresh is left
            // in place.
            task.ContinueWith(
                t => ((ICollection<KeyValuePair<DomainObjectId, Task<IReadOnlyList<DynamicsBcCloudDimension>>>>)_cache).Remove(new KeyValuePair<DomainObjectId, Task<IReadOnlyList<DynamicsBcCloudDimension>>>(dataSource.Id, t)),
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnCanceled | TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
            return task;
        }

        public void RefreshFinancialDimensions(IConfiguredDataSource dataSource)
        {
            cacheInvalidator.InvalidateGlobalKey(dataSource, "Dimensions");
            // Removing the entry does not stop a fetch already in progress, and callers holding
            // the old task still receive its result.
            _cache.TryRemove(dataSource.Id, out var _);
        }

    }
}
