/*
 * Maps two LINQ to SQL tables through attributes alone. One holds a notification's configuration,
 * keyed by a Guid the caller sets; the other holds its evaluation runs, keyed by a number the
 * database generates. The data context exposes them as AINotificationConfigs and
 * AINotificationEvaluations.
 */
using System;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// A Teams AI notification's configuration row (the columns SqlAINotificationRepository maps); enums are stored by
    /// member name.
    /// </summary>
    [Table(Name = "dbo.AINotificationConfig")]
    public class AINotificationConfig
    {
        /// <summary>
        /// The database does not generate this key, so Id must be set before the row is inserted.
        /// </summary>
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// CanBeNull = false makes LINQ to SQL treat the string as required, matching the NOT NULL
        /// column.
        /// </summary>
        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false)]
        public string TeamsConversationId { get; set; }

        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false)]
        public string UserId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid ResourceId { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// The property is nullable because the column allows NULL, which a plain DateTimeOffset
        /// could not hold.
        /// </summary>
        [Column(DbType = "DateTimeOffset")]
        public DateTimeOffset? LastChecked { get; set; }

        [Column(DbType = "DateTimeOffset")]
        public DateTimeOffset? Disabled { get; set; }

        [Column(DbType = "NVarChar(50) NOT NULL", CanBeNull = false)]
        public string Environment { get; set; }

        [Column(DbType = "NVarChar(50) NOT NULL", CanBeNull = false)]
        public string ConditionType { get; set; }

        /// <summary>
        /// UpdateCheck.Never leaves this long text out of the original-value comparison that LINQ
        /// to SQL adds to its UPDATE and DELETE statements.
        /// </summary>
        [Column(DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string ConditionPrompt { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string Schedule { get; set; }

        [Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false)]
        public string TimeZoneId { get; set; }
    }

    /// <summary>
    /// One evaluation run of an AI notification: when it ran, whether its condition was met, and the error (empty
    /// when it succeeded).
    /// </summary>
    [Table(Name = "dbo.AINotificationEvaluation")]
    public class AINotificationEvaluation
    {
        /// <summary>
        /// IsDbGenerated makes LINQ to SQL leave the identity out of the INSERT and read the new
        /// value back into the object.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int EvaluationId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid ConfigId { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset RunAt { get; set; }

        [Column(DbType = "Bit")]
        public bool? ConditionMet { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Error { get; set; }
    }
}
