/*
 * Keeps each user's watched help videos in one table using plain ADO.NET. Every method opens its
 * own connection through Open, runs one parameterized command and disposes both. Reading builds a
 * map from watch id to last watched time, marking a video watched inserts or refreshes one row,
 * and resetting deletes all of a user's rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using Pelvazo.Time;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The help videos each user has watched, over table dbo.WatchHistory of the portal database (one row per watch id
    /// and user, with the time it was last marked watched). Written from its interface and HelpMenuController, the
    /// only caller; no implementation was in the tree.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IWatchHistoryRepository) })]
    public class SqlWatchHistoryRepository : IWatchHistoryRepository
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IClock _clock;

        public SqlWatchHistoryRepository(IDatabaseConfigurationStore databaseConfigurationStore, IClock clock)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _clock = clock;
        }

        public IReadOnlyDictionary<string, DateTimeOffset> GetUserWatchHistory(string userId)
        {
            // A user with no rows gets an empty dictionary; if a watch id is read twice, the later
            // row's time is kept.
            var history = new Dictionary<string, DateTimeOffset>();
            using var connection = Open();
            using var command = SqlCommandFactory.Create("SELECT WatchId, WatchedDate FROM dbo.WatchHistory WHERE UserId = @userId", connection);
            command.Parameters.AddWithValue("@userId", userId);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                history[reader.GetString(0)] = reader.GetDateTimeOffset(1);
            }
            return history;
        }

        /// <summary>Watching a video again moves its time to now.</summary>
        public void SetVideoWatched(string userId, string watchId)
        {
            using var connection = Open();
            // Sent as one batch: the UPDATE refreshes an existing row, and the INSERT runs only
            // when the UPDATE touched none. So a first watch creates the row and later watches
            // move its time.
            using var command = SqlCommandFactory.Create(
                "UPDATE dbo.WatchHistory SET WatchedDate = @watchedDate WHERE WatchId = @watchId AND UserId = @userId; " +
                "IF @@ROWCOUNT = 0 INSERT INTO dbo.WatchHistory (WatchId, UserId, WatchedDate) VALUES (@watchId, @userId, @watchedDate)",
                connection);
            command.Parameters.AddWithValue("@watchId", watchId);
            command.Parameters.AddWithValue("@userId", userId);
            // SpecifyKind makes the DateTimeOffset constructor use offset zero; a clock value of
            // unspecified kind would otherwise take the machine's local offset.
            command.Parameters.AddWithValue("@watchedDate", new DateTimeOffset(DateTime.SpecifyKind(_clock.UtcNow, DateTimeKind.Utc)));
            command.ExecuteNonQuery();
        }

        public void ResetUserWatchHistory(string userId)
        {
            using var connection = Open();
            // Deletes every row for the user; finding no rows is not an error.
            using var command = SqlCommandFactory.Create("DELETE FROM dbo.WatchHistory WHERE UserId = @userId", connection);
            command.Parameters.AddWithValue("@userId", userId);
            command.ExecuteNonQuery();
        }

        private SqlConnection Open()
        {
            // Throws DatabaseNotConfiguredException when there is no configuration; otherwise the
            // caller gets a connection that is already open and that the caller must dispose.
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            var connection = new SqlConnection(configuration.DbConnectionString);
            connection.Open();
            return connection;
        }
    }
}
