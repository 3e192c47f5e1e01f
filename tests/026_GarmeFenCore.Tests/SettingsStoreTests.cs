/*
 * Tests the settings stores in the layering the container uses: a retry runner over a caching
 * store over a SQL-style store. In-memory fakes replace the settings table, the embedded defaults,
 * the service bus and the cache. A test builds a store with `SystemStore`, or by hand for
 * organisations, and binds a setting object to it. It then writes through `ChangeSettings` and
 * checks the value read back, the kind and stored text reported by `KindVisitor`, and the change
 * event on the bus. Further tests cover a refused value, a cached value that outlives a direct
 * table edit, and reads from embedded defaults while the database is offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Caching;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Time;
using Serilog;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class SettingsStoreTests
    {
        [Fact]
        public void SystemSettingIsWrittenAndReadBackThroughTheCachingStore()
        {
            // The in-memory table sits at the bottom of the layers, so the test can inspect
            // exactly what reached it.
            var database = new MemoryStore();
            var bus = new RecordingBus();
            var store = SystemStore(new NullCacheProvider(), bus, database);
            var timeout = new DataSourceConnectionTimeoutSetting(store);

            // The write passes through the retry and caching layers down to `MemoryStore`'s
            // `Writer`, which stores the text under the setting's key.
            store.ChangeSettings(writer => writer.Set(timeout, 120));

            Assert.Equal(120, timeout.Value);
            // `KindVisitor` returns the kind name plus `StoredValue`, so "Integer:120" shows that
            // `Accept` dispatched to the integer overload and that 120 was stored.
            Assert.Equal("Integer:120", timeout.Accept(new KindVisitor<ISystemSettingsStore>()));
            // `Single()` fails on zero or several system change events, so one `ChangeSettings`
            // call must broadcast exactly one event naming the changed key.
            Assert.Equal(new[] { "DataSourceConnectionTimeout" }, bus.Events.OfType<ISystemSettingsChangedEvent>().Single().ChangedSettings);
        }

        [Fact]
        public void OrganisationSettingIsWrittenAndReadBackThroughTheCachingStore()
        {
            var organizationId = new OrganizationId(Guid.NewGuid());
            var bus = new RecordingBus();
            // `SystemStore` only builds the system layering, so the organisation store is built by
            // hand the same way: retry over cache. Only the caching layer is given the
            // organisation id.
            var store = new RetryableSqlOrganizationSettingsStore(Runner, new CachingOrganizationSettingsStore(new NullCacheProvider(), bus, organizationId, new MemoryStore()));
            var timeZone = new DefaultTimeZone(store);

            store.ChangeSettings(writer => writer.Set(timeZone, "Europe/Copenhagen"));

            Assert.Equal("Europe/Copenhagen", timeZone.Value);
            Assert.Equal("String:Europe/Copenhagen", timeZone.Accept(new KindVisitor<IOrgSettingsStore>()));
            // The broadcast event carries the organisation id that was handed to the caching
            // store.
            Assert.Equal(organizationId, bus.Events.OfType<IOrganizationSettingsChangedEvent>().Single().OrganizationId);
        }

        [Fact]
        public void StringListSettingIsCollectedAsVisitableAndVisited()
        {
            var store = SystemStore(new NullCacheProvider(), new RecordingBus(), new MemoryStore());
            var servers = new BackgroundTaskServers(store);
            // The list is written with `SetList`, and its `StoredValue` reads back as "web1,web2",
            // per the assertion below.
            store.ChangeSettings(writer => writer.SetList(servers, new[] { "web1", "web2" }));
            // An integer setting and the list setting are mixed, so the filter below must pick the
            // visitable list setting out by its key.
            ISetting[] settings = { new DataSourceConnectionTimeoutSetting(store), servers };

            // `Single` with a predicate throws if no setting or more than one setting has this
            // key.
            var visitable = settings.OfType<IVisitableSetting<ISystemSettingsStore>>().Single(s => s.Key == "BackgroundTaskServers");

            Assert.Equal("StringList:web1,web2", visitable.Accept(new KindVisitor<ISystemSettingsStore>()));
        }

        [Fact]
        public void OutOfRangeValueIsRefusedAndNothingIsWritten()
        {
            var database = new MemoryStore();
            var bus = new RecordingBus();
            var store = SystemStore(new NullCacheProvider(), bus, database);
            var timeout = new DataSourceConnectionTimeoutSetting(store);

            // A timeout of 0 is refused. The three asserts below show that the refusal comes
            // before anything reaches the table or the bus.
            Assert.Throws<SettingValidationException>(() => store.ChangeSettings(writer => writer.Set(timeout, 0)));

            Assert.Empty(database.Values);
            Assert.Empty(bus.Events);
            // Nothing is stored, so `Value` falls back to the setting's default of 3600.
            Assert.Equal(3600, timeout.Value);
        }

        [Fact]
        public void CachedValueIsKeptUntilTheStoreChangesIt()
        {
            var database = new MemoryStore();
            // Unlike the other tests, this one uses a cache that keeps what is inserted.
            var store = SystemStore(new MemoryCacheProvider(), new RecordingBus(), database);
            var timeout = new DataSourceConnectionTimeoutSetting(store);
            // The value is written straight into the table, past `ChangeSettings`, so no event is
            // raised and no cache entry is touched.
            database.Values["DataSourceConnectionTimeout"] = "60";
            // The first read misses the cache, parses "60" from the table and caches 60.
            Assert.Equal(60, timeout.Value);

            // This edit bypasses the store, so the cached 60 is still returned.
            database.Values["DataSourceConnectionTimeout"] = "90";
            Assert.Equal(60, timeout.Value);

            // A change made through the caching layer replaces the cached value, so the next read
            // returns 30 rather than the stale 60 or the table's earlier 90.
            store.ChangeSettings(writer => writer.Set(timeout, 30));
            Assert.Equal(30, timeout.Value);
        }

        [Fact]
        public void SqlStoreReadsTheEmbeddedDefaultsWhileTheDatabaseIsOffline()
        {
            // The status is left in its initial state, which this test treats as offline, so the
            // SQL store must answer from the embedded defaults.
            var offline = new AppDatabaseOnlineStatus();
            var store = SystemStore(new NullCacheProvider(), new RecordingBus(),
                new SqlSystemSettingsStore(new ConfigurationStore(), new LoggerConfiguration().CreateLogger(), new EmbeddedDefaults(), offline));

            // 45 comes from `EmbeddedDefaults`, not from the setting's default of 3600, which
            // shows that the embedded source was read.
            Assert.Equal(45, new DataSourceConnectionTimeoutSetting(store).Value);
        }

        /// <summary>
        /// One runner is shared by every test. Its logger has no sinks configured, so retry logging
        /// goes nowhere.
        /// </summary>
        private static readonly SqlSettingsRetryableOperationRunner Runner = new(new LoggerConfiguration().CreateLogger(), new Clock());

        /// <summary>The system settings store as the container joins it: retries over the cache over the SQL store.</summary>
        private static ISystemSettingsStore SystemStore(ICacheProvider cache, IServiceBus bus, ISqlSystemSettingsStore sqlStore) =>
            new RetryableSqlSystemSettingsStore(Runner, new CachingSystemSettingsStore(cache, bus, sqlStore));

        /// <summary>The settings table, in memory: key to stored text.</summary>
        private class MemoryStore : ISqlSystemSettingsStore
        {
            /// <summary>
            /// Public so tests can seed the table directly and check afterwards that nothing was
            /// written.
            /// </summary>
            public Dictionary<string, string> Values { get; } = new();
            /// <summary>
            /// A missing key gives null, the store's answer for a setting that has never been set.
            /// </summary>
            public string GetSetting(ISetting setting) => Values.TryGetValue(setting.Key, out var value) ? value : null;
            public void RemoveSetting(string key) => Values.Remove(key);
            /// <summary>
            /// `doChanges` runs at once against a writer over the same dictionary. This class
            /// neither batches nor rolls back, so any refusal must happen in the layers above.
            /// </summary>
            public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(Values));

            private class Writer(Dictionary<string, string> values) : ISettingWriter
            {
                /// <summary>
                /// `isSecure` is ignored: every value is stored as given.
                /// </summary>
                public void Write(string key, string value, bool isSecure) => values[key] = value;
            }
        }

        private class EmbeddedDefaults : IEmbeddedSystemSettingsStore
        {
            /// <summary>
            /// Only one key has an embedded default, "45". Any other key reads as null.
            /// </summary>
            public string GetSetting(ISetting setting) => setting.Key == "DataSourceConnectionTimeout" ? "45" : null;
        }

        private class ConfigurationStore : IDatabaseConfigurationStore
        {
            public DatabaseConfiguration DatabaseConfiguration { get; set; }
        }

        /// <summary>
        /// One method per setting kind, each returning the kind name and the stored text, so the
        /// result shows which overload `Accept` chose.
        /// </summary>
        private class KindVisitor<TStore> : ISettingVisitor<TStore, string> where TStore : ISettingsStore
        {
            public string String(StringSetting<TStore> setting) => "String:" + setting.StoredValue;
            public string StringList(StringListSetting<TStore> setting) => "StringList:" + setting.StoredValue;
            public string SecureString(SecureStringSetting<TStore> setting) => "SecureString:" + setting.StoredValue;
            public string Integer(IntegerSetting<TStore> setting) => "Integer:" + setting.StoredValue;
            public string Boolean(BooleanSetting<TStore> setting) => "Boolean:" + setting.StoredValue;
            public string UnsignedInteger(UnsignedIntegerSetting<TStore> setting) => "UnsignedInteger:" + setting.StoredValue;
            public string Enum<TEnum>(EnumSetting<TStore, TEnum> enumSetting) where TEnum : struct => "Enum:" + enumSetting.StoredValue;
            public string TimeSpan(TimeSpanSetting<TStore> setting) => "TimeSpan:" + setting.StoredValue;
            public string Json<TJson>(JsonSetting<TStore, TJson> setting) => "Json:" + setting.StoredValue;
        }

        /// <summary>
        /// Records broadcast events in order. Every other bus operation throws
        /// `NotSupportedException`, so a test fails if a store sends a command or a request.
        /// </summary>
        private class RecordingBus : IServiceBus
        {
            public List<IBusEvent> Events { get; } = new();
            public void Broadcast(IBusEvent busEvent) => Events.Add(busEvent);
            public void SendCommand(IBusCommand command) => throw new NotSupportedException();
            public Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request)
                where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class => throw new NotSupportedException();
            public Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request, TimeSpan timeout)
                where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>A shared cache in memory (the portal keeps it in the ASP.NET cache).</summary>
        private class MemoryCacheProvider : ICacheProvider, ICacheManager
        {
            /// <summary>
            /// A plain dictionary with no expiry: every `Insert` overload ignores the dependency,
            /// expiry, timeout, callback and priority, and simply overwrites the key.
            /// </summary>
            private readonly Dictionary<string, object> _items = new();
            /// <summary>
            /// The shared cache and the manager are one object, so all inserts land in the same
            /// dictionary.
            /// </summary>
            public ICacheManager Shared => this;
            /// <summary>
            /// Builds a new `UserCache` over this same dictionary on each access.
            /// </summary>
            public IUserCache CurrentUser => new UserCache(this, "user");
            /// <summary>
            /// Returns null for a missing key, which the caching store reads as a miss.
            /// </summary>
            public object this[string key] => _items.TryGetValue(key, out var value) ? value : null;
            public void Insert(string key, object value, PelvazoCacheDependency dependency) => _items[key] = value;
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType) => _items[key] = value;
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride) => _items[key] = value;
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, CacheItemRemovedCallback callback) => _items[key] = value;
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback) => _items[key] = value;
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback, CacheItemPriority priority) => _items[key] = value;
            public void Remove(string key) => _items.Remove(key);
        }
    }
}
