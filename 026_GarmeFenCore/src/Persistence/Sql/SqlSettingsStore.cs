/*
 * Reads, writes and removes settings as rows of an entity table through LINQ to SQL, and each call
 * opens and disposes its own data context. A subclass supplies the row filter for a key and the
 * way to build a new row, and every read, write and delete goes through that filter. Reads check
 * the online status before touching the database, and they fall back to the embedded store both
 * when offline and when no row matches. Writes and removes never check the status and go straight
 * to the database.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using GarmeFen.Core.Settings.New;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The system settings kept in the portal database (table Config); read as the SQL store.
    /// </summary>
    public interface ISqlSystemSettingsStore : ISettingsStore
    {
    }

    /// <summary>
    /// The settings that ship with the portal; read where the database can't be.
    /// </summary>
    public interface IEmbeddedSystemSettingsStore
    {
        string GetSetting(ISetting setting);
    }

    /// <summary>
    /// Settings kept as key/value rows of TEntity in the portal database. While the database is
    /// offline (or not configured) reads come from the embedded defaults and writes fail.
    /// </summary>
    public abstract class SqlSettingsStore<TEntity> : ISettingsStore
        where TEntity : class, IConfigEntity
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly ILogger _logger;
        private readonly IEmbeddedSystemSettingsStore _fallback;
        private readonly IAppDatabaseOnlineStatus _appDatabaseOnlineStatus;

        protected SqlSettingsStore(IDatabaseConfigurationStore databaseConfigurationStore, ILogger logger,
            IEmbeddedSystemSettingsStore fallback, IAppDatabaseOnlineStatus appDatabaseOnlineStatus)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _logger = logger;
            _fallback = fallback;
            _appDatabaseOnlineStatus = appDatabaseOnlineStatus;
        }

        /// <summary>
        /// Returned as an expression tree so LINQ to SQL turns it into the WHERE clause; the same
        /// filter decides which rows are read, updated and deleted.
        /// </summary>
        protected abstract Expression<Func<TEntity, bool>> IsMatchingSetting(string key);

        /// <summary>
        /// Only builds the row for a key; ChangeSettings then sets its ConfigValue and queues the
        /// insert.
        /// </summary>
        protected abstract TEntity CreateSetting(string key);

        private PelvazoDBDataContext Context()
        {
            // With no configuration this throws DatabaseNotConfiguredException before any
            // connection is made, so a caller that gets here while unconfigured receives that
            // exception rather than the fallback value.
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            return new PelvazoDBDataContext(configuration.DbConnectionString);
        }

        public string GetSetting(ISetting setting)
        {
            if (!_appDatabaseOnlineStatus.IsOnline)
            {
                return _fallback.GetSetting(setting);
            }
            using var context = Context();
            // If several rows match, FirstOrDefault takes whichever the database returns first; an
            // online database without the row still yields the embedded value.
            var row = context.GetTable<TEntity>().Where(IsMatchingSetting(setting.Key)).FirstOrDefault();
            return row != null ? row.ConfigValue : _fallback.GetSetting(setting);
        }

        public void RemoveSetting(string key)
        {
            using var context = Context();
            var table = context.GetTable<TEntity>();
            // Loads every matching row and queues each one for deletion; when none match,
            // SubmitChanges has nothing to send.
            table.DeleteAllOnSubmit(table.Where(IsMatchingSetting(key)).ToList());
            context.SubmitChanges();
        }

        public void ChangeSettings(Action<ISettingWriter> doChanges)
        {
            var writer = new SimpleSettingsWriter();
            // The callback runs before any context is opened, so it only collects key/value pairs
            // into the writer.
            doChanges(writer);
            using var context = Context();
            var table = context.GetTable<TEntity>();
            foreach (var setting in writer.Settings)
            {
                var row = table.Where(IsMatchingSetting(setting.Key)).FirstOrDefault();
                if (row == null)
                {
                    row = CreateSetting(setting.Key);
                    table.InsertOnSubmit(row);
                }
                row.ConfigValue = setting.Value;
                _logger.Debug("Setting {SettingKey} changed", setting.Key);
            }
            // All inserts and updates go in one SubmitChanges, which stops at the first
            // concurrency conflict and throws.
            context.SubmitChanges(ConflictMode.FailOnFirstConflict);
        }
    }
}
