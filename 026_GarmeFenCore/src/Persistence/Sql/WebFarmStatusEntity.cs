using System;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// One web farm node's row of connection statuses (the columns the portal's WebFarmStatusRepository maps): the node's
    /// machine name, its statuses as JSON and when they were written (UTC).
    /// </summary>
    [Table(Name = "dbo.WebFarmStatus")]
    public class WebFarmStatus
    {
        [Column(DbType = "NVarChar(256) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string Node { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Statuses { get; set; }

        [Column(DbType = "DateTime NOT NULL")]
        public DateTime Timestamp { get; set; }
    }
}
