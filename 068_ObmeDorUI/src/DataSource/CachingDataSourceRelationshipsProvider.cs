/*
 * Caches relationship lookups so that each pair of data source id and table id set is fetched from
 * the wrapped provider only once for the life of this instance. Concurrent callers with the same
 * pair share one pending task. GetRelationshipsFromDataSource builds a CacheKey, then finds or
 * adds a CachingRelationshipsProvider while holding a lock on the dictionary, and returns that
 * entry's task. Each entry wraps the inner call in a Lazy, so the remote call starts on the first
 * read of Relationships, not when the entry is created.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource
{
    public class CachingDataSourceRelationshipsProvider : IDataSourceRelationshipsProvider
    {
        private readonly IDataSourceRelationshipsProvider _innerRelationshipsProvider;
        /// <summary>
        /// Maps a data source id plus table id set to the entry that holds the shared task; the
        /// dictionary itself also serves as the lock object.
        /// </summary>
        private readonly Dictionary<CacheKey, CachingRelationshipsProvider> _dataSourceRelationshipsProviders;

        public CachingDataSourceRelationshipsProvider(IDataSourceRelationshipsProvider innerRelationshipsProvider)
        {
            _innerRelationshipsProvider = innerRelationshipsProvider;
            _dataSourceRelationshipsProviders = new Dictionary<CacheKey, CachingRelationshipsProvider>();
        }

        public Task<IEnumerable<SourceRelationship>> GetRelationshipsFromDataSource(IConfiguredDataSource dataSource,
            IEnumerable<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds,
            CancellationToken cancellationToken)
        {
            var cacheKey = new CacheKey(dataSource.Id, tableIds);
            // The dictionary has no eviction, so entries live as long as this instance; access is
            // serialised by locking the dictionary.
            CachingRelationshipsProvider? provider;
            lock (_dataSourceRelationshipsProviders)
            {
                if (!_dataSourceRelationshipsProviders.TryGetValue(cacheKey, out provider))
                {
                    // The shared lookup is not tied to any single caller's cancellation token.
                    provider = new CachingRelationshipsProvider(dataSource, tableIds,
                        _innerRelationshipsProvider, CancellationToken.None);
                    _dataSourceRelationshipsProviders.Add(cacheKey, provider);
                }
            }

            // This read happens outside the lock. Lazy's default thread-safe mode still runs the
            // factory only once when several callers reach this line together, so they all get the
            // same task.
            return provider.Relationships;
        }

        /// <summary>
        /// One cache entry. Its task is created on first access and then returned unchanged to
        /// every later caller with the same key.
        /// </summary>
        private class CachingRelationshipsProvider
        {
            private readonly Lazy<Task<IEnumerable<SourceRelationship>>> _relationships;

            public CachingRelationshipsProvider(IConfiguredDataSource dataSource,
                IEnumerable<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds,
                IDataSourceRelationshipsProvider dataSourceRelationshipProvider,
                CancellationToken cancellationToken)
            {
                // ToList runs the inner provider's sequence once, so a deferred projection from
                // the inner provider is not repeated each time the cached result is enumerated.
                _relationships = new Lazy<Task<IEnumerable<SourceRelationship>>>(async () =>
                    (await dataSourceRelationshipProvider
                        .GetRelationshipsFromDataSource(dataSource, tableIds, cancellationToken)
                        .ConfigureAwait(false)).ToList());
            }

            public Task<IEnumerable<SourceRelationship>> Relationships => _relationships.Value;
        }

        /// <summary>
        /// Gives the cache value identity: keys match when their data source ids are equal and
        /// AreEqual judges their table id sets equal. The table ids are kept as the enumerable the
        /// caller passed and are enumerated again on every hash or equality check.
        /// </summary>
        private class CacheKey
        {
            public CacheKey(Guid dataSourceId,
                IEnumerable<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds)
            {
                DataSourceId = dataSourceId;
                TableIds = tableIds;
            }

            private Guid DataSourceId { get; }
            private IEnumerable<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> TableIds { get; }

            private bool Equals(CacheKey other)
            {
                return DataSourceId.Equals(other.DataSourceId) &&
                       TableIds.AreEqual(other.TableIds, false);
            }

            #region overrides (boilerplate)

            /// <inheritdoc />
            public override int GetHashCode()
            {
                // XOR makes the hash independent of table order, so ids [A, B] and [B, A] hash
                // alike. A repeated id cancels itself out, so [A, A] hashes like the data source
                // id alone.
                var result = DataSourceId.GetHashCode();
                foreach (var tableId in TableIds)
                {
                    result ^= tableId.GetHashCode();
                }

                return result;
            }

            /// <inheritdoc />
            public override bool Equals(object? obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                // This is an exact type check, so an instance of a derived type never equals a
                // CacheKey.
                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((CacheKey) obj);
            }

            #endregion
        }
    }
}
