/*
 * Holds a user's or a group's profile, persisted as XML: options dictionaries keyed by
 * organization, personal folder references keyed by organization, and role flags. Static members
 * expose the current user's profile and its options for the current organization, and choose a
 * best organization from policy mappings. Save, delete and personal-folder creation are handed to
 * ProfileService.Static. Options are read and written through ProfileOptions wrappers over the
 * organization-keyed dictionary, not through AllOptions directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Logging;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Security
{
    [Serializable]
	[XmlRoot(Namespace = Namespace)]
	public class Profile : IProfile, IPersistedObject, ILoggable
	{
        /// <summary>
        /// Kept out of the XML so the persistence layer can track the row version separately from
        /// the serialized profile.
        /// </summary>
        [XmlIgnore]
        public string DatabaseRowVersion { get; set; }

		public static Profile Current
		{
			// Null unless the current user is a User instance that has a profile.
			get { return User.CurrentUser is User && User.CurrentUser.HasProfile ? User.CurrentUser.Profile : null; }
		}
        
		/// <summary>
		/// Get the current profile options. 
		/// When there is no current profile or no current organization,
		/// an NullProfileOptions is returned.
		/// </summary>
		[NotNull]
		public static IProfileOptions CurrentOptions
		{
			get
			{
				if (Current != null && Organization.Current != null)
				{
					// A new wrapper is built on every get, so callers read the live dictionaries
					// and nothing is cached.
					var result = new ProfileOptions(Current, Organization.Current.TypedId);
					return result;
				}
				return ProfileOptions.Null;
			}
		}

        [Obsolete("Only for keeping saved organization working before per org authentication is done.")]
        public Organization GetBestOrganization()
        {
            var fromOptions = PersistenceSettings.Manager.GetOrganizationForProfile(this);
            // The saved organization is used only while the user is still mapped in the global
            // policy or in that organization's policy. Otherwise the policy-based search runs.
            if (fromOptions != null && PolicyHelper.Static.IsUserMappedInGlobalOrOrgPolicy(SecurityPrincipal, fromOptions))
            {
                return fromOptions;
            }
            return GetBestOrganization(SecurityPrincipal);
        }

        public static Organization GetBestOrganization(SecurityPrincipal securityPrincipal)
        {
            if (securityPrincipal == null) throw new ArgumentNullException(nameof(securityPrincipal));

            // Materialized once so the up to three searches below go over the same snapshot of
            // organizations.
            var liveOrgs = Organization.All.ToArray();

            // Search order: first an organization whose root policy maps the user, then one whose
            // mapping list contains the user. If there is still none and the user is mapped in the
            // global policy or is a support user, the first organization is taken. Null is
            // returned when none of these match.
            var organization =
                liveOrgs.FirstOrDefault(org => PolicyHelper.Static.IsUserMappedInPolicy(securityPrincipal, org.RootPolicy.PersistedValue))
                ?? liveOrgs.FirstOrDefault(org => PolicyHelper.Static.IsUserInPolicyMappingList(securityPrincipal, org.RootPolicy.PersistedValue));

            if (organization == null && (PolicyHelper.Static.IsUserMappedInPolicy(securityPrincipal, PolicyHelper.Static.GlobalPolicy) || User.IsSupportUser(securityPrincipal)))
            {
                organization = liveOrgs.FirstOrDefault();
            }
            
            return organization;
        }

        private static IEnumerable<Profile> AllProfiles
        {
            get { return ProfileService.Static.AllProfiles(); }
        }

        public static IEnumerable<Profile> GetGroupProfiles(SecurityPrincipal principal)
        {
            // Gives the profiles of the groups the principal belongs to, leaving out a profile
            // whose group is the principal itself.
            return AllProfiles.Where(gp => gp.Group != null && gp.Group != principal && principal.IsInGroup(gp.Group));
        }

        public static IEnumerable<IProfile> AllUserProfiles
        {
            get { return ProfileService.Static.AllUserProfiles(); }
        }

	    public void Save()
	    {
	        // Saved under Organization.CurrentSafe.Id, so the current organization at call time
	        // decides where the save goes.
	        ProfileService.Static.Save(this, Organization.CurrentSafe.Id);
	    }

	    public void Delete()
	    {
	        ProfileService.Static.Delete(this);
	    }

	    public Guid Id { get; set; }

	    public bool EnsurePersonalFolder(Organization organization)
	    {
	        return ProfileService.Static.EnsurePersonalFolder(this, organization);
	    }

        private SerializableDictionary<Guid, PersistedObjectReference<Folder>> _personalFolders;

        public SerializableDictionary<Guid, PersistedObjectReference<Folder>> PersonalFolders
        {
            [ForXmlSerializationOnly]
            get
            {
                // Created lazily, so the getter never returns null even when the XML had no
                // folders.
                return _personalFolders ?? (_personalFolders = new SerializableDictionary<Guid, PersistedObjectReference<Folder>>());
            }

            [ForXmlSerializationOnly]
            set
            {
                _personalFolders = value;
            }
        }

        [CanBeNull]
        public PersistedObjectReference<Folder> GetPersonalFolder(OrganizationId organizationId)
        {
            return PersonalFolders[organizationId];
        }

        /// <summary>
        /// Contains different profile options depending on organization scope.
        /// Grouped in a dictionary with organization key.
        /// </summary>
        private SerializableDictionary<Guid, SerializableDictionary<string, object>> _options
            = new SerializableDictionary<Guid, SerializableDictionary<string, object>>();

        /// <summary>
        /// This property is only for serialization.
        /// Other methods must be used to store and fetch options.
        /// </summary>
        public SerializableDictionary<Guid, SerializableDictionary<string, object>> AllOptions
        {
            [ForXmlSerializationOnly]
            get { return _options; } 
            [ForXmlSerializationOnly]
            set { _options = value ?? new SerializableDictionary<Guid, SerializableDictionary<string, object>>(); }
        }


        /// <summary>
        /// Copies all options from the other profile.
        /// Somewhat slow due to allocation, be careful in frequently used code.
        /// </summary>
        public void CopyOptionsFrom(Profile other)
        {
            // Each per-organization dictionary is rebuilt through a new SerializableDictionary, so
            // this profile and the other profile do not share inner dictionary instances.
            AllOptions.Init(other.AllOptions.Select(ops => new KeyValuePair<Guid, SerializableDictionary<string, object>>(ops.Key, new SerializableDictionary<string, object>(ops.Value))));
        }


        public void ClearOptions()
        {
            _options = new SerializableDictionary<Guid, SerializableDictionary<string, object>>();
        }

        public IProfileOptions GetOptions(OrganizationId organizationId)
        {
            // Returns a new wrapper each call over this profile's dictionaries for the given
            // organization.
            return new ProfileOptions(this, organizationId);
        }

		/// <summary>
		/// If provided a security principal, saves the login data.
		/// Otherwise, if provided a group, saves the group data.
		/// This property is for serialization only, use the properties Group and User to work with Profile.
		/// </summary>
        public SecurityPrincipal SecurityPrincipal { get; set; }

        /// <summary>
        /// Exactly one of User and Group is non-null when SecurityPrincipal is set to a User or a
        /// Group; both are null otherwise.
        /// </summary>
        public User User { get { return SecurityPrincipal as User; } }
        public Group Group { get { return SecurityPrincipal as Group; } }
    

        /// <summary>
        /// The user account that this profile runs.
        /// </summary>
        public User RunAsUser { get; set; }
        public bool UserHasRole { get; set; }
        public bool IsDesigner { get; set; }
        public bool IsPartner { get; set; }
        /// <summary>
        /// Guest and support users are hidden. This reads User, so it applies to user profiles.
        /// </summary>
        public bool IsVisible { get { return !User.IsGuest && !User.IsSupport; } }
        
        public static Profile Deserialize(XElement profileXml)
		{
			return Serializer.Deserialize(profileXml.CreateReader());
		}

		public XElement Serialize()
		{
		    var doc = new XDocument();
		    var ns = new XmlSerializerNamespaces();
            // Maps the profile namespace to the empty prefix so the element is written in the
            // default namespace.
            ns.Add("", Namespace);
		    
            // Disposing the writer commits its output to doc, which must happen before doc.Root is
            // read.
            using (var writer = doc.CreateWriter())
		    {
		        Serializer.Serialize(writer, this, ns);
		    }

		    return doc.Root;
		}

	    public LogContent GetLogContent()
	    {
	        // Log entries are labelled with the user's DisplayId and carry the profile Id.
	        var content = new LogContent(User.DisplayId);
            content.Add("Id", Id);
	        return content;
	    }

        /// <summary>
        /// One serializer instance is shared by Serialize and Deserialize.
        /// </summary>
        private static readonly GenericXmlSerializer<Profile> Serializer = new GenericXmlSerializer<Profile>();
        public const string Namespace = "urn:Schemas-Pelvazo-BI-Components-Security-Profile";
    }
}
