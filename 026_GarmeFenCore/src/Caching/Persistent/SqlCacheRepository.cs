/*
 * Stores CacheManager items in dbo.Cache through plain ADO.NET, opening a new connection from the
 * configured connection string on every call. Each row keeps the serialized value, the value's
 * assembly-qualified type name, the expiration mode as text, the timeout in milliseconds and the
 * created and last-accessed times. Row builds those parameters for Add and Put, and GetCacheItem
 * rebuilds an item from them. Expiry is judged with the injected clock, both when a single item is
 * read and when ClearExpiredItems sweeps the table.
 */
using System;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using CacheManager.Core;
using CacheManager.Core.Internal;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Time;

namespace GarmeFen.Core.Caching.Persistent
{
    /// <summary>
    /// The persistent cache's storage: table dbo.Cache of the portal database (one row per region and key, the value
    /// serialized with the caller's serializer). An expired row reads as absent; a read writes the last-accessed time
    /// only when it is older than the configured interval.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICacheRepository) })]
    public class SqlCacheRepository : ICacheRepository
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly ISqlCacheRepositoryConfiguration _configuration;
        private readonly IClock _clock;

        public SqlCacheRepository(IDatabaseConfigurationStore databaseConfigurationStore, ISqlCacheRepositoryConfiguration configuration, IClock clock)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _configuration = configuration;
            _clock = clock;
        }

        public CacheItem<TCacheValue> GetCacheItem<TCacheValue>(string key, string region, ICacheSerializer serializer)
        {
            using var connection = Open();
            CacheItem<TCacheValue> item;
            using (var select = Command(connection,
                       "SELECT [Value], [ExpirationMode], [CreatedTime], [ExpirationTimeout], [LastAccessedTime], [ValueType] FROM [dbo].[Cache] WHERE [Region] = @region AND [Key] = @key",
                       ("@region", region), ("@key", key)))
            using (var reader = select.ExecuteReader())
            {
                // Returning null is how a miss is reported to the cache.
                if (!reader.Read())
                {
                    return null;
                }
                // throwOnError is true, so a stored type name that no longer resolves throws
                // instead of reading as a miss.
                var valueType = Type.GetType(reader.GetString(5), true);
                // Columns are read by ordinal and must follow the SELECT order: 0 Value, 1 mode, 2
                // created, 3 timeout, 4 last accessed, 5 type. The constructor takes the timeout
                // before the two times.
                item = new CacheItem<TCacheValue>(key, region, (TCacheValue)serializer.Deserialize((byte[])reader[0], valueType),
                    (ExpirationMode)Enum.Parse(typeof(ExpirationMode), reader.GetString(1)), TimeSpan.FromMilliseconds(reader.GetDouble(3)),
                    reader.GetDateTime(2), reader.GetDateTime(4));
            }

            // Expiry is checked only after the reader is disposed, because the UPDATE below runs
            // on the same connection, which allows one open reader.
            var now = _clock.UtcNow;
            if (item.IsExpired(now))
            {
                // Remove opens its own second connection while this one is still open.
                Remove(key, region);
                return null;
            }

            // For example, with an interval of 60 s, a read 30 s after the last access writes
            // nothing, and a read 60 s or more after it updates the row.
            if (now - item.LastAccessedUtc >= _configuration.LastAccessedTimeUpdateInterval)
            {
                using var touch = Command(connection, "UPDATE [dbo].[Cache] SET [LastAccessedTime] = @now WHERE [Region] = @region AND [Key] = @key",
                    ("@now", now), ("@region", region), ("@key", key));
                touch.ExecuteNonQuery();
                // The returned item gets the same time that was written, so it matches the row.
                item.LastAccessedUtc = now;
            }

            return item;
        }

        public bool Add<TCacheValue>(CacheItem<TCacheValue> item, ICacheSerializer serializer)
        {
            using var connection = Open();
            // The IF NOT EXISTS guard leaves an existing row untouched. The row count is above
            // zero only when the INSERT ran, so Add returns false for a key already present.
            using var insert = Command(connection,
                "IF NOT EXISTS (SELECT 1 FROM [dbo].[Cache] WHERE [Region] = @region AND [Key] = @key) " +
                "INSERT INTO [dbo].[Cache] ([Region], [Key], [Value], [ExpirationMode], [CreatedTime], [ExpirationTimeout], [LastAccessedTime], [ValueType]) " +
                "VALUES (@region, @key, @value, @mode, @created, @timeout, @accessed, @type)",
                Row(item, serializer));
            return insert.ExecuteNonQuery() > 0;
        }

        public void Put<TCacheValue>(CacheItem<TCacheValue> item, ICacheSerializer serializer)
        {
            using var connection = Open();
            // The UPDATE runs first. When @@ROWCOUNT is zero, no row held the region and key, so
            // the INSERT in the same batch adds it.
            using var upsert = Command(connection,
                "UPDATE [dbo].[Cache] SET [Value] = @value, [ExpirationMode] = @mode, [CreatedTime] = @created, [ExpirationTimeout] = @timeout, " +
                "[LastAccessedTime] = @accessed, [ValueType] = @type WHERE [Region] = @region AND [Key] = @key; " +
                "IF @@ROWCOUNT = 0 INSERT INTO [dbo].[Cache] ([Region], [Key], [Value], [ExpirationMode], [CreatedTime], [ExpirationTimeout], [LastAccessedTime], [ValueType]) " +
                "VALUES (@region, @key, @value, @mode, @created, @timeout, @accessed, @type)",
                Row(item, serializer));
            upsert.ExecuteNonQuery();
        }

        public bool Remove(string key, string region)
        {
            using var connection = Open();
            using var delete = Command(connection, "DELETE FROM [dbo].[Cache] WHERE [Region] = @region AND [Key] = @key", ("@region", region), ("@key", key));
            // Returns true only when a row was actually deleted.
            return delete.ExecuteNonQuery() > 0;
        }

        public void DeleteAll()
        {
            using var connection = Open();
            using var delete = Command(connection, "DELETE FROM [dbo].[Cache]");
            delete.ExecuteNonQuery();
        }

        public void ClearRegion(string region)
        {
            using var connection = Open();
            using var delete = Command(connection, "DELETE FROM [dbo].[Cache] WHERE [Region] = @region", ("@region", region));
            delete.ExecuteNonQuery();
        }

        public void ClearExpiredItems()
        {
            using var connection = Open();
            // Sliding rows expire timeout milliseconds after their last access, absolute rows
            // after their creation. Modes are matched as the text Row wrote. For example, an
            // absolute row with timeout 60000 created at 12:00:00 is deleted by any run at or
            // after 12:01:00. Rows in any other mode match neither branch.
            using var delete = Command(connection,
                "DELETE FROM [dbo].[Cache] WHERE ([ExpirationMode] = @sliding AND DATEADD(ms, [ExpirationTimeout], [LastAccessedTime]) <= @now) " +
                "OR ([ExpirationMode] = @absolute AND DATEADD(ms, [ExpirationTimeout], [CreatedTime]) <= @now)",
                ("@sliding", ExpirationMode.Sliding.ToString()), ("@absolute", ExpirationMode.Absolute.ToString()), ("@now", _clock.UtcNow));
            delete.ExecuteNonQuery();
        }

        public int Count
        {
            get
            {
                using var connection = Open();
                using var count = Command(connection, "SELECT COUNT(*) FROM [dbo].[Cache]");
                // COUNT(*) yields an int in SQL Server, so the unboxing cast holds.
                return (int)count.ExecuteScalar();
            }
        }

        public bool Exists(string key, string region)
        {
            using var connection = Open();
            using var exists = Command(connection, "SELECT COUNT(*) FROM [dbo].[Cache] WHERE [Region] = @region AND [Key] = @key", ("@region", region), ("@key", key));
            return (int)exists.ExecuteScalar() > 0;
        }

        // A null region is stored as an empty string. @type uses the value's runtime type, so a
        // derived value is deserialized as itself, and a null value falls back to TCacheValue.
        private (string, object)[] Row<TCacheValue>(CacheItem<TCacheValue> item, ICacheSerializer serializer) => new (string, object)[]
        {
            ("@region", item.Region ?? string.Empty),
            ("@key", item.Key),
            ("@value", serializer.Serialize(item.Value)),
            ("@mode", item.ExpirationMode.ToString()),
            ("@created", item.CreatedUtc),
            ("@timeout", item.ExpirationTimeout.TotalMilliseconds),
            ("@accessed", item.LastAccessedUtc),
            ("@type", (item.Value?.GetType() ?? typeof(TCacheValue)).AssemblyQualifiedName)
        };

        private SqlConnection Open()
        {
            // Throws before any connection is made when no database is configured.
            var configuration = _databaseConfigurationStore.DatabaseConfiguration ?? throw new DatabaseNotConfiguredException();
            var connection = new SqlConnection(configuration.DbConnectionString);
            connection.Open();
            return connection;
        }

        private static SqlCommand Command(SqlConnection connection, string sql, params (string Name, object Value)[] parameters)
        {
            var command = new SqlCommand(sql, connection);
            foreach (var (name, value) in parameters)
            {
                // A parameter whose value is null would count as not supplied, so null is sent as
                // DBNull.Value.
                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            }
            return command;
        }
    }
}
