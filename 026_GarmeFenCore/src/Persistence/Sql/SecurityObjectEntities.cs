using System;
using System.Data.Linq.Mapping;
using System.Xml.Linq;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// One organization as the SQL persistence manager keeps it: its id, its name (for the lookup by name) and the
    /// organization's XML.
    /// </summary>
    [Table(Name = "dbo.Organization")]
    public class StoredOrganization
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid OrganizationId { get; set; }

        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string OrganizationName { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement OrganizationXml { get; set; }
    }

    /// <summary>
    /// One policy (id and the policy's XML).
    /// </summary>
    [Table(Name = "dbo.Policy")]
    public class StoredPolicy
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid PolicyId { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement PolicyXml { get; set; }
    }

    /// <summary>
    /// One role (id and the role's XML).
    /// </summary>
    [Table(Name = "dbo.Role")]
    public class StoredRole
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid RoleId { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement RoleXml { get; set; }
    }

    /// <summary>
    /// One profile: its id, the organization it was saved under (the profile doesn't carry it) and its XML.
    /// </summary>
    [Table(Name = "dbo.Profile")]
    public class StoredProfile
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid ProfileId { get; set; }

        [Column(DbType = "UniqueIdentifier", UpdateCheck = UpdateCheck.Never)]
        public Guid? OrganizationId { get; set; }

        [Column(DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement ProfileXml { get; set; }
    }
}
