using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Linq;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Mapped entity for one stored resource: its XML, its properties header XML (both XML
    /// columns), its place in the tree (ParentId), its policy, its type and name, and the row
    /// version used for concurrency. Deleted rows stay, flagged.
    /// </summary>
    [Table(Name = "dbo.Resource")]
    public class Resource
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid ResourceId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public Guid ParentId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public Guid PolicyId { get; set; }

        [Column(DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool PolicyRoot { get; set; }

        [Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string ResourceType { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string ResourceName { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement ResourceXml { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement ResourceProperties { get; set; }

        [Column(DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool Deleted { get; set; }

        [Column(DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, AutoSync = AutoSync.Always)]
        public Binary Version { get; set; }
    }

    /// <summary>
    /// Mapped entity for one system setting (key and stored text).
    /// </summary>
    [Table(Name = "dbo.Config")]
    public class Config : IConfigEntity
    {
        [Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string ConfigKey { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string ConfigValue { get; set; }
    }

    /// <summary>
    /// Mapped entity for one organisation's setting (organisation, key and stored text).
    /// </summary>
    [Table(Name = "dbo.OrganizationSetting")]
    public class OrganizationSetting : IConfigEntity
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid OrganizationId { get; set; }

        [Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string ConfigKey { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string ConfigValue { get; set; }
    }

    /// <summary>
    /// Mapped entity for a deleted resource: the history row it had last (PriorResourceHistoryId)
    /// and when and by whom it was deleted.
    /// </summary>
    [Table(Name = "dbo.DeletedResourceHistory")]
    public class DeletedResourceHistory
    {
        private EntityRef<ResourceHistory> _ResourceHistory;

        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int DeletedResourceHistoryId { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int PriorResourceHistoryId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid ResourceId { get; set; }

        [Column(DbType = "DateTime NOT NULL")]
        public DateTime DeletedTime { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string DeletedBy { get; set; }

        [Association(Name = "ResourceHistory_DeletedResourceHistory", Storage = "_ResourceHistory", ThisKey = "PriorResourceHistoryId", OtherKey = "ResourceHistoryId", IsForeignKey = true)]
        public ResourceHistory ResourceHistory
        {
            get => _ResourceHistory.Entity;
            set
            {
                _ResourceHistory.Entity = value;
                if (value != null)
                {
                    PriorResourceHistoryId = value.ResourceHistoryId;
                }
            }
        }
    }

    /// <summary>
    /// Mapped entity for one delivery of a publication to one recipient: when, its status (the
    /// PublicationStatus value) and the publication result as XML.
    /// </summary>
    [Table(Name = "dbo.PublicationHistory")]
    public class PublicationHistory
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int PublicationHistoryId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid PublicationId { get; set; }

        [Column(DbType = "NVarChar(MAX)")]
        public string Recipient { get; set; }

        [Column(DbType = "DateTime NOT NULL")]
        public DateTime Timestamp { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int Status { get; set; }

        [Column(DbType = "Xml", UpdateCheck = UpdateCheck.Never)]
        public XElement Details { get; set; }
    }

    /// <summary>
    /// Mapped entity for one queued background work item: the item as XML, when it is next due,
    /// the resource it must not run beside (ResourceId), its task, its kind and how often it ran.
    /// </summary>
    [Table(Name = "dbo.Queue")]
    public class Queue
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int QueueId { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement QueueData { get; set; }

        [Column(DbType = "DateTime NOT NULL")]
        public DateTime Timestamp { get; set; }

        [Column(DbType = "UniqueIdentifier")]
        public Guid? ResourceId { get; set; }

        [Column(DbType = "UniqueIdentifier NOT NULL")]
        public Guid TaskId { get; set; }

        [Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false)]
        public string WorkItemType { get; set; }

        [Column(DbType = "Int NOT NULL")]
        public int Attempts { get; set; }
    }
}
