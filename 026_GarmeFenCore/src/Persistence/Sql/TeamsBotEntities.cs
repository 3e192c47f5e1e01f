/*
 * Maps two tables for LINQ to SQL through attributes: the column types, nullability and primary
 * keys that a data context uses to build its queries and change commands. These are plain
 * properties with no logic, and enum-like values are held as ints.
 */
using System;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// A Teams AI notification row (the columns the portal's SqlTeamsAiNotificationRepository maps); the event type is
    /// stored as its number.
    /// </summary>
    [Table(Name = "dbo.TeamsAiNotification")]
    public class TeamsAiNotification
    {
        /// <summary>
        /// Guid primary key; updates and deletes find the row by it.
        /// </summary>
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid Id { get; set; }

        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false)]
        public string ConversationId { get; set; }

        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false)]
        public string UserId { get; set; }

        /// <summary>
        /// UpdateCheck.Never leaves this column out of the optimistic concurrency check, so a
        /// changed prompt never makes an update fail as a conflict; SchedulePrompt and LastResult
        /// work the same way.
        /// </summary>
        [Column(DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string ConditionPrompt { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string SchedulePrompt { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string ScheduleCron { get; set; }

        [Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false)]
        public string TimeZoneId { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int EventType { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset CreatedAt { get; set; }

        /// <summary>
        /// Nullable properties such as this one match the columns declared without NOT NULL and
        /// read back as null until a value is stored.
        /// </summary>
        [Column(DbType = "DateTimeOffset")]
        public DateTimeOffset? LastTriggered { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string LastResult { get; set; }

        [Column(DbType = "Bit")]
        public bool? LastConditionMet { get; set; }

        /// <summary>
        /// Bit NOT NULL maps to a plain bool, so a new row is written as false unless it is set.
        /// </summary>
        [Column(DbType = "Bit NOT NULL")]
        public bool IsActive { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid MonitorResourceId { get; set; }

        [Column(DbType = "DateTimeOffset")]
        public DateTimeOffset? FirstFailureAt { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int ConsecutiveFailures { get; set; }
    }

    /// <summary>
    /// A Teams conversation the bot knows (SqlTeamsConversationRepository), keyed by its conversation id; the bot
    /// environment is stored as its number.
    /// </summary>
    [Table(Name = "dbo.TeamsConversation")]
    public class TeamsConversation
    {
        /// <summary>
        /// The string conversation id is itself the key, so no two rows can share one.
        /// </summary>
        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string ConversationId { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int BotEnvironment { get; set; }

        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false)]
        public string UserId { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset LastUpdated { get; set; }
    }
}
