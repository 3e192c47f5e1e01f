/*
 * Maps the activity log table for LINQ to SQL; the data context exposes it as ActivityLogs. Only
 * Id is filled by the database; every other value comes from the object.
 */
using System;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// An activity log row (SqlActivityLogRepository): the fields of a TimedActivityRecord, numbered in insert order.
    /// </summary>
    [Table(Name = "dbo.ActivityLog")]
    public class ActivityLog
    {
        /// <summary>
        /// A BigInt identity, read back into Id after each insert.
        /// </summary>
        [Column(DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public long Id { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string Task { get; set; }

        /// <summary>
        /// The unbounded text columns are left out of LINQ to SQL's update conflict check.
        /// </summary>
        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Details { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset StartTime { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset EndTime { get; set; }

        /// <summary>
        /// Stored as a float, with no unit given in the mapping; StartTime and EndTime are both
        /// required.
        /// </summary>
        [Column(DbType = "Float NOT NULL")]
        public double Duration { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string UserName { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string Session { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string Request { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string RequestPath { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string WebServerName { get; set; }
    }
}
