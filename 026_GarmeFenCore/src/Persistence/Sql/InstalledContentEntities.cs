using System;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// An installed content version row (SqlContentRepository): its generated id, the type name, content key and version
    /// it is looked up by, the content's and the version's metadata as JSON, when it was installed, and the content's bytes.
    /// </summary>
    [Table(Name = "dbo.InstalledContent")]
    public class StoredContent
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid Id { get; set; }

        [Column(DbType = "NVarChar(400) NOT NULL", CanBeNull = false)]
        public string Type { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string ContentKey { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Version { get; set; }

        [Column(DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string ContentMetadataJson { get; set; }

        [Column(DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string VersionMetadataJson { get; set; }

        [Column(DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset InstalledAt { get; set; }

        [Column(DbType = "VarBinary(MAX) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public byte[] Data { get; set; }
    }
}
