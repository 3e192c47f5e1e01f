/*
 * Checks DataSourceCache against a shared cache that is backed by a plain dictionary, so every
 * value it stores can be read back. Keys are scoped through ICacheScope: its global generation id
 * and its per-key generation map decide which stored entry a lookup reaches. GetOrAdd runs the
 * factory only when no entry exists for the current generation and version. Overwrite runs the
 * factory again and moves the scope to a new generation, so later reads reach the new value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Caching;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.PelvazoDataSource.Api;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Tests;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.WebFarm;
using Serilog.Core;
using WampSharp.V2;
using Xunit;
using SourceTable = Pelvazo.DataSourceProcess.Api.Dto.SourceTable;
using SourceColumn = Pelvazo.DataSourceProcess.Api.Dto.SourceColumn;
using CancellationTokenId = Pelvazo.DataSourceProcess.Api.Dto.CancellationTokenId;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.UI.Tests
{
    public class DataSourceCacheTests
    {
        // The data source cache keeps a value per key generation and version: asked again, it doesn't run the process's
        // factory; overwritten, the key gets a new generation, and the new value is what is read from then on.
        [Fact]
        public async Task The_data_source_cache_reuses_a_keys_value_until_it_is_overwritten()
        {
            var items = new Dictionary<string, object>();
            var shared = new Mock<ICacheManager>();
            // The indexer returns null for a key that was never inserted, which is how the cache
            // sees a miss.
            shared.Setup(c => c[It.IsAny<string>()]).Returns<string>(k => items.TryGetValue(k, out var v) ? v : null);
            // Insert ignores the dependency, expiry type and duration, so entries never expire
            // during the test.
            shared.Setup(c => c.Insert(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<PelvazoCacheDependency>(), It.IsAny<CacheExpireType>(), It.IsAny<TimeSpan>()))
                .Callback<string, object, PelvazoCacheDependency, CacheExpireType, TimeSpan>((k, v, _, _, _) => items[k] = v);
            var cache = new DataSourceCache(Mock.Of<ICacheProvider>(p => p.Shared == shared.Object));
            var scope = new Mock<ICacheScope>();
            // SetupProperty makes GlobalGenerationId a tracked property, so a new id the cache
            // assigns can be read back afterwards.
            scope.SetupProperty(s => s.GlobalGenerationId, GlobalGenerationId.New());
            // Returns with a value hands back the same dictionary instance on every call, so the
            // key generations the cache records persist between calls.
            scope.Setup(s => s.KeyGenerations).Returns(new Dictionary<string, Guid>());
            var runs = 0;
            // Each factory run increments runs, so the text shows how many times the cache ran the
            // factory: "schema 1" for the first run, "schema 2" for the second.
            Task<string> Schema() => Task.FromResult("schema " + ++runs);
            var version = new Version(1, 0);
            var generation = scope.Object.GlobalGenerationId;

            var first = await cache.GetOrAdd(scope.Object, "tables", Schema, version);
            // A second GetOrAdd with the same key and version still gives "schema 1", so the
            // factory did not run again.
            var again = await cache.GetOrAdd(scope.Object, "tables", Schema, version);
            // Overwrite runs the factory even though an entry exists, which gives "schema 2".
            var overwritten = await cache.Overwrite(scope.Object, "tables", Schema, version);
            // GetOrAdd after the overwrite returns "schema 2" without a third run, so it reads the
            // entry under the new generation.
            var afterwards = await cache.GetOrAdd(scope.Object, "tables", Schema, version);

            Assert.Equal(new[] { "schema 1", "schema 1", "schema 2", "schema 2" }, new[] { first, again, overwritten, afterwards });
            Assert.NotEqual(generation, scope.Object.GlobalGenerationId);
        }
    }
}
