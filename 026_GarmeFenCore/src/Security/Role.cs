using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using Pelvazo.Attributes;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// A named set of permissions (actions) and folder permissions that a policy maps to users.
    /// A global role belongs to no organization and is offered in every one.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = Namespace)]
    [PersistedObjectGetMethod("GetRoleForRead")]
    public class Role : IPersistedObject
    {
        internal const string Namespace = "urn:Schemas-Pelvazo-BI-Role";

        private PersistedObjectReference<Organization> _organization = new();
        private List<FolderPermission> _folderPermissions = new();

        [ForXmlSerializationOnly]
        public Role() { }

        public static Role New(Organization organization) => New(organization, Guid.NewGuid());

        /// <summary>
        /// A new role under an id the client chose (the roles page sends new roles with their ids).
        /// </summary>
        public static Role New(Organization organization, Guid id) =>
            new Role { Id = id, Organization = organization };

        public static Role NewGlobal() => new Role { Id = Guid.NewGuid(), Global = true };

        /// <summary>
        /// The role as stored, for changing and saving.
        /// </summary>
        public static Role GetRoleForWrite(Guid id) => PersistenceSettings.Manager.GetRole(id);

        public static Role GetRoleForRead(Guid id) => PersistenceSettings.Manager.GetRole(id);

        public Guid Id { get; set; }

        [XmlIgnore]
        public string DatabaseRowVersion { get; set; }

        public LocalizableString Name { get; set; } = new LocalizableString();

        [XmlIgnore]
        public string LocalizedName => Name?.Value;

        public bool Global { get; set; }

        public PersistedObjectReference<Organization> Organization
        {
            get => _organization;
            set => _organization = value ?? new PersistedObjectReference<Organization>();
        }

        public Permissions Permissions { get; set; } = new Permissions();

        [XmlIgnore]
        public IEnumerable<FolderPermission> FolderPermissions
        {
            get => _folderPermissions;
            set => _folderPermissions = value?.ToList() ?? new List<FolderPermission>();
        }

        [XmlArray("FolderPermissions")]
        [ForXmlSerializationOnly]
        public FolderPermission[] FolderPermissionArray
        {
            get => _folderPermissions.ToArray();
            set => FolderPermissions = value;
        }

        public bool IsBuiltInAdminRole { get; set; }
        public bool IsBuiltInPartnerRole { get; set; }
        public bool IsBuiltInViewerRole { get; set; }
        public bool IsBuiltInApiUserRole { get; set; }

        /// <summary>
        /// A role the portal's role pages don't show: the API-user role, which only the API integration page assigns.
        /// </summary>
        [XmlIgnore]
        public bool IsHiddenRole => IsBuiltInApiUserRole;

        public override bool Equals(object obj) => obj is Role other && other.Id == Id;

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => LocalizedName;
    }
}
