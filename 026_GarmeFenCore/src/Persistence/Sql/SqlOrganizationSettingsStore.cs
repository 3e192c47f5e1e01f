/*
 * Gives each organisation its own settings store, built as three layers. The SQL layer reads and
 * writes OrganizationSetting rows matched by organisation id and key. The caching layer keeps
 * values in the shared cache and publishes OrganizationSettingsChangedEvent on the service bus.
 * The outer layer runs operations through the retry runner. The overrides in the first two classes
 * supply their base classes with the row filter, the new row, the cache key and the change event
 * for one organisation.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// One organisation's settings: rows of table OrganizationSetting with its id.
    /// </summary>
    public class SqlOrganizationSettingsStore : SqlSettingsStore<OrganizationSetting>
    {
        /// <summary>
        /// Holds the organisation id as a plain Guid because the row filter and new rows compare
        /// and store Guids.
        /// </summary>
        private readonly Guid _organizationId;

        public SqlOrganizationSettingsStore(OrganizationId organizationId, IDatabaseConfigurationStore databaseConfigurationStore, ILogger logger,
            IEmbeddedSystemSettingsStore fallback, IAppDatabaseOnlineStatus appDatabaseOnlineStatus)
            : base(databaseConfigurationStore, logger, fallback, appDatabaseOnlineStatus)
        {
            _organizationId = organizationId.Value;
        }

        protected override Expression<Func<OrganizationSetting, bool>> IsMatchingSetting(string key)
        {
            // The lambda closes over this local, so the expression tree refers to a plain Guid
            // value rather than to this store's field.
            var organizationId = _organizationId;
            // A row matches only when both organisation and key agree, so the same key under
            // another organisation is never read or overwritten.
            return s => s.OrganizationId == organizationId && s.ConfigKey == key;
        }

        /// <summary>
        /// A new row carries only the organisation id and the key; the value is left for the base
        /// class to set.
        /// </summary>
        protected override OrganizationSetting CreateSetting(string key) =>
            new OrganizationSetting { OrganizationId = _organizationId, ConfigKey = key };
    }

    /// <summary>
    /// One organisation's settings in the shared cache, under "OrganizationSetting:{id}:{key}".
    /// </summary>
    public class CachingOrganizationSettingsStore : CachingSettingsStore
    {
        private readonly OrganizationId _organizationId;

        public CachingOrganizationSettingsStore(ICacheProvider cache, IServiceBus serviceBus, OrganizationId organizationId, ISettingsStore innerStore)
            : base(cache, serviceBus, innerStore)
        {
            _organizationId = organizationId;
        }

        protected override IBusEvent SettingsChangedEvent(IEnumerable<string> changedSettings) =>
            new OrganizationSettingsChangedEvent(_organizationId, changedSettings);

        /// <summary>
        /// Each key is prefixed with the organisation's Guid in its default hyphenated form, as in
        /// "OrganizationSetting:{guid}:Theme", so two organisations never share a cache entry.
        /// </summary>
        protected override string CacheKey(string key) => "OrganizationSetting:" + _organizationId.Value + ":" + key;
    }

    /// <summary>
    /// Builds an organisation's settings store: SQL rows, cached, with retries.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IOrganizationSettingStoreFactory) })]
    public class OrganizationSettingStoreFactory : IOrganizationSettingStoreFactory
    {
        // These fields hold the dependencies shared by every store the factory builds; the
        // organisation id is the only thing that varies per call.
        private readonly ISqlSettingsRetryableOperationRunner _retryableOperationRunner;
        private readonly ICacheProvider _cache;
        private readonly IServiceBus _serviceBus;
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly ILogger _logger;
        private readonly IEmbeddedSystemSettingsStore _fallback;
        private readonly IAppDatabaseOnlineStatus _appDatabaseOnlineStatus;

        public OrganizationSettingStoreFactory(ISqlSettingsRetryableOperationRunner retryableOperationRunner, ICacheProvider cache,
            IServiceBus serviceBus, IDatabaseConfigurationStore databaseConfigurationStore, ILogger logger,
            IEmbeddedSystemSettingsStore fallback, IAppDatabaseOnlineStatus appDatabaseOnlineStatus)
        {
            _retryableOperationRunner = retryableOperationRunner;
            _cache = cache;
            _serviceBus = serviceBus;
            _databaseConfigurationStore = databaseConfigurationStore;
            _logger = logger;
            _fallback = fallback;
            _appDatabaseOnlineStatus = appDatabaseOnlineStatus;
        }

        // Each call builds a new chain. Retries are the outermost layer, so a retried operation
        // passes again through the cache to SQL.
        public IOrgSettingsStore CreateStore(OrganizationId organizationId) =>
            new RetryableSqlOrganizationSettingsStore(_retryableOperationRunner,
                new CachingOrganizationSettingsStore(_cache, _serviceBus, organizationId,
                    new SqlOrganizationSettingsStore(organizationId, _databaseConfigurationStore, _logger, _fallback, _appDatabaseOnlineStatus)));
    }
}
