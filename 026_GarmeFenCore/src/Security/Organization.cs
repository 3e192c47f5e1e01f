/*
 * Models a persisted organization and offers static lookup, access and current-context helpers
 * around a shared persistence manager. Instance data (name, root policy, personal and public
 * folders, optional group filter) round-trips through one shared XML serializer in a fixed
 * namespace. Membership comes from the users mapped in the organization's root policy merged with
 * the global policy, unless a group filter narrows it. Access checks treat principals mapped in
 * the global policy as seeing every organization. A nested null-object implementation with empty
 * ids and empty collections stands in when no organization is current.
 */
namespace GarmeFen.Core.Security
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Pelvazo.Attributes;
    using Pelvazo.Exceptions;
    using Localization;
    using Logging;
    using Pelvazo.Logging;
    using Persistence;
    using Persistence.SearchFilters;
    using Resources;
    using Security;
    using Pelvazo.Serialization;
    using Settings;
    using Pelvazo.Text;
    using Pelvazo.Collections;
    using Pelvazo.Primitives;

    /// <summary>
    /// The get-method attribute names the static GetOrganization lookups declared below.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = Namespace)]
    [PersistedObjectGetMethod("GetOrganization")]
    public class Organization : IPersistedObject, IOrganization, ILoggable
    {
        /// <summary>
        /// Used both as the XmlRoot namespace and as the default, unprefixed namespace in
        /// Serialize, so the two must stay equal for XML to round-trip.
        /// </summary>
        public const string Namespace = "urn:Schemas-Pelvazo-BI-Organization";

        /// <summary>
        /// Unique id tried first when the PublicFolder getter searches for the public folder,
        /// before it falls back to a name search.
        /// </summary>
        public static readonly string PublicFolderUniqueId = new Guid("{611DFCBE-8BDA-486c-B6A6-351F2285DB76}").ToString();

        public readonly static Guid SystemContentRootFolderGuid = new Guid("4a06883b-27ea-44cf-877c-e82405cfd379");
        public readonly static Guid SystemContextMenuOnlyGuid = new Guid("301797ec-f2bd-45da-a446-64388ec6b034");
        public readonly static Guid BackwardsCompatibilityFolderGuid = new Guid("00D21C4B-4385-4a69-BF34-AF18C6FCF3A7");

        public readonly static IOrganization Null = new NullOrganization();

        /// <summary>
        /// One static serializer instance is shared by every Serialize and Deserialize call.
        /// </summary>
        static GenericXmlSerializer<Organization> _serializer = new GenericXmlSerializer<Organization>();

        /// <summary>
        /// The backing fields start as empty references or strings, and their setters turn null
        /// back into a fresh empty instance, so the getters never return null.
        /// </summary>
        PersistedObjectReference<Policy> _rootPolicy = new PersistedObjectReference<Policy>();
        LocalizableString _name = new LocalizableString();
        PersistedObjectReference<Folder> _personalFoldersFolder = new PersistedObjectReference<Folder>();

        /// <summary>
        /// Kept out of the XML so it is not part of the serialized organization.
        /// </summary>
        [XmlIgnore]
        public string DatabaseRowVersion { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// When set, AllMembers, and so AllGroups and AllUsers, contain only this group instead of
        /// the policy-mapped users.
        /// </summary>
        public Group GroupFilter { get; set; }

        public PersistedObjectReference<Policy> RootPolicy
        {
            get { return _rootPolicy; }
            set { _rootPolicy = value ?? new PersistedObjectReference<Policy>(); }
        }

        public LocalizableString Name
        {
            get { return _name; }
            set { _name = value ?? new LocalizableString(); }
        }

        OrganizationId IOrganization.Id
        {
            get { return TypedId; }
        }

        [XmlIgnore]
        public string LocalizedName
        {
            get { return Name.Value; }
        }

        public PersistedObjectReference<Folder> PersonalFoldersFolder
        {
            get { return _personalFoldersFolder; }
            set { _personalFoldersFolder = value ?? new PersistedObjectReference<Folder>(); }
        }

        public PersistedObjectReference<Folder> PublicFolderReference { get; set; }

        public Folder PublicFolder
        {
            get
            {
                using (new SystemUserContext())
                {
                    // The search runs only while no folder is cached, so after the first
                    // successful read later reads return the stored reference.
                    if (PublicFolderReference == null || PublicFolderReference.Value == null)
                    {
                        // First looks the folder up by its fixed unique id across all resources of
                        // this organization.
                        var publicFolder = CurrentUserResourceService.Static.SearchAllResources(TypedId, new UniqueIdFilter(PublicFolderUniqueId)).FirstOrDefault() as Folder;
                        if (publicFolder == null)
                        {
                            // Falls back to a resource named "Public" that has an empty folder
                            // path, that is, one at the root level.
                            publicFolder = CurrentUserResourceService.Static.SearchAllResources(TypedId, new ResourceNameFilter("Public")).FirstOrDefault(r => r.FolderPath.IsNullOrEmpty()) as Folder;
                        }

                        // A clone of the found folder is stored, not the search result itself.
                        PublicFolderReference = (Folder)publicFolder.Clone();
                    }
                }

                return PublicFolderReference;
            }
        }

        public static IEnumerable<Organization> All
        {
            get { return PersistenceSettings.Manager.AllOrganizations; }
        }

        public static Organization GetOrganization(Guid id)
        {
            return PersistenceSettings.Manager.GetOrganization(id);
        }

        public static Organization GetOrganization(String organizationName)
        {
            return PersistenceSettings.Manager.GetOrganization(organizationName);
        }

        public static IEnumerable<Organization> GetOrganizations(SecurityPrincipal securityPrincipal)
        {
            // A principal mapped in the global policy gets every organization without any
            // per-organization check.
            if (PolicyHelper.Static.IsUserMappedInPolicy(securityPrincipal, PolicyHelper.Static.GlobalPolicy))
            {
                return All;
            }

            // Otherwise keeps only the organizations whose root policy maps the principal; the
            // filter is lazy and is evaluated each time the result is enumerated.
            return All.Where(o => PolicyHelper.Static.IsUserMappedInPolicy(securityPrincipal, o.RootPolicy.PersistedValue));
        }

        public static IDisposable OverrideCurrent(Organization organization)
        {
            return StaticOrganization.OverrideCurrent(organization);
        }

        [CanBeNull]
        public static Organization Current
        {
            get { return StaticOrganization.Current; }
        }

        [NotNull]
        public static IOrganization CurrentSafe
        {
            // Falls back to the shared Null object, which reports empty ids and no users or
            // groups.
            get { return Current ?? Null; }
        }

        public static bool HasAccess(OrganizationId organizationId, SecurityPrincipal principal)
        {
            // Same global-policy shortcut as GetOrganizations, so a global user passes even for an
            // id that matches no organization.
            if (PolicyHelper.Static.IsUserMappedInPolicy(principal, PolicyHelper.Static.GlobalPolicy))
            {
                return true;
            }

            var organization = GetOrganization((Guid)organizationId);

            // An unknown id yields a null organization and therefore false.
            return organization != null && PolicyHelper.Static.IsUserMappedInPolicy(principal, organization.RootPolicy.PersistedValue);
        }

        public void Save()
        {
            PersistenceSettings.Manager.SaveOrganization(this);
        }

        public void Delete()
        {
            // Refuses to remove the only remaining organization, so at least one always stays.
            if (PersistenceSettings.Manager.AllOrganizations.Count() == 1)
            {
                throw new LocalizedException("Last organization cannot be deleted", CoreSettingsText.Message_LastOrganizationCannotBeDeleted);
            }

            PersistenceSettings.Manager.DeleteOrganization(this);
        }

        public IEnumerable<Group> AllGroups
        {
            get { return Group.GetAllGroupsAndSubgroups(AllMembers); }
        }

        public IEnumerable<User> AllUsers
        {
            get { return User.GetAllUsers(AllMembers); }
        }

        public PolicyId RootPolicyId
        {
            get { return new PolicyId(RootPolicy.Id); }
        }

        public Guid PersonalFoldersId
        {
            get { return PersonalFoldersFolder.Id; }
        }

        IEnumerable<SecurityPrincipal> AllMembers
        {
            get
            {
                // With a group filter, the group itself is the single member handed to the group
                // and user expansions.
                if (GroupFilter != null)
                {
                    return GroupFilter.ToEnumerable();
                }

                // Users from the root policy and the global policy are joined, and Distinct drops
                // principals mapped in both so they appear once.
                return RootPolicy.PersistedValue.UserRoleMapping.Users.Concat(
                        PolicyHelper.Static.GlobalPolicy.UserRoleMapping.Users).Distinct();
            }
        }

        public OrganizationId TypedId
        {
            get { return new OrganizationId(Id); }
        }

        public void Create()
        {
            // The current user must hold the global ManageOrganizations permission, or
            // SecurityService throws before anything is persisted.
            SecurityService.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, User.CurrentUser);

            PersistenceSettings.Manager.CreateOrganization(this);
        }

        public static Organization Deserialize(XElement organizationXml)
        {
            // A null element gives a null organization instead of an exception.
            if (organizationXml == null)
            {
                return null;
            }

            return _serializer.Deserialize(organizationXml.CreateReader());
        }

        public XElement Serialize()
        {
            var organizationXmlDocument = new XDocument();
            var namespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the organization namespace makes the serializer write
            // the elements in the default namespace without a prefix.
            namespaces.Add("", Namespace);

            // The writer is disposed before Root is read, which flushes the serialized content
            // into the document.
            using (var writer = organizationXmlDocument.CreateWriter())
            {
                _serializer.Serialize(writer, this, namespaces);
            }

            return organizationXmlDocument.Root;
        }

        public LogContent GetLogContent()
        {
            // The log entry is titled with the default-culture name, not the localized one, and
            // carries the Id as its only extra field.
            var content = new LogContent(Name.DefaultCultureValue);

            content.Add("Id", Id);

            return content;
        }

        /// <summary>
        /// Null-object organization with empty ids, empty names, lazily empty collections and no
        /// public folder.
        /// </summary>
        class NullOrganization : IOrganization
        {
            public OrganizationId Id
            {
                get { return OrganizationId.Empty; }
            }

            public LocalizableString Name
            {
                get { return LocalizableString.Empty; }
            }

            public IEnumerable<Group> AllGroups
            {
                get { yield break; }
            }

            public IEnumerable<User> AllUsers
            {
                get { yield break; }
            }

            public PolicyId RootPolicyId
            {
                get { return PolicyId.Empty; }
            }

            public Guid PersonalFoldersId
            {
                get
                {
                    return Guid.Empty;
                }
            }

            public Folder PublicFolder
            {
                get 
                { 
                    return null;
                }
            }
        }
    }
}
